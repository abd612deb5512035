/*
 * Returns the chambers as an array of PDPartyDungeonListItem entries.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SecretChamberListResponseBody : Body
	{
		public PDPartyDungeonListItem[] items;
	}
}
