// Stand-in servers: turns a WebCommon packet (its JSON in the data) into the base64 string that the web
// servers send, with WebCommon's own serializer, zipped where the client unzips it.
using System;
using LitJson;
using WebCommon;

namespace StandIn.Servers
{
	public static class WebData
	{
		public static string ToBase64(string sTypeName, string sJson, bool bZip)
		{
			Type type = typeof(WebPacketData).Assembly.GetType("WebCommon." + sTypeName, true);
			string sBase64 = ((WebPacketData)JsonMapper.ToObject(sJson, type)).SerializeToBase64String();
			return bZip ? WebPacketDataZip.ZipToBase64(sBase64) : sBase64;
		}
	}
}
