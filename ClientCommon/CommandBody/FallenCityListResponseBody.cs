/*
 * Body payload with an array of party dungeon list items and an abnormalPlayRewarded flag.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FallenCityListResponseBody : Body
	{
		public PDPartyDungeonListItem[] items;
		public bool abnormalPlayRewarded;
	}
}
