/*
 * Returns the created sky dungeon's long instance id and the player's hero.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SkyDungeonCreateResponseBody : Body
	{
		public long instanceId;
		public PDAccountHero myAccountHero;
	}
}
