/*
 * Returns the dungeon's members, the player's own hero and the master's id.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SkyDungeonEnterResponseBody : Body
	{
		public PDAccountHero[] members;
		public PDAccountHero myAccountHero;
		public int masterId;
	}
}
