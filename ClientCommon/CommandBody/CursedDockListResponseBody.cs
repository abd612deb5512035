/*
 * Body payload holding an array of PDPartyDungeonListItem entries named items.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class CursedDockListResponseBody : Body
	{
		public PDPartyDungeonListItem[] items;
	}
}
