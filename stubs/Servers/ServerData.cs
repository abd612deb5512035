// Stand-in servers: loads a data file (JSON) of stubs/Servers/data/, with the addresses of this run put in
// place of the markers {{webUrl}}, {{gameHost}} and {{gamePort}}.
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace StandIn.Servers
{
	public static class ServerData
	{
		public static Dictionary<string, string> Markers = new Dictionary<string, string>();

		public static JsonData Load(string sPath)
		{
			if (!File.Exists(sPath))
				return new JsonData();
			string sText = File.ReadAllText(sPath);
			foreach (KeyValuePair<string, string> marker in Markers)
				sText = sText.Replace("{{" + marker.Key + "}}", marker.Value);
			return JsonMapper.ToObject(sText);
		}

		public static JsonData Get(JsonData joData, string sKey)
		{
			return joData.IsObject && joData.ContainsKey(sKey) ? joData[sKey] : null;
		}
	}
}
