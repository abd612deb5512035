/*
 * Returns the sky dungeons as an array of PDPartyDungeonListItem.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SkyDungeonListResponseBody : Body
	{
		public PDPartyDungeonListItem[] items;
	}
}
