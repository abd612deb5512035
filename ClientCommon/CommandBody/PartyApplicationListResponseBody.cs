/*
 * Holds one array of PDPartyApplication values in apps.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PartyApplicationListResponseBody : Body
	{
		public PDPartyApplication[] apps;
	}
}
