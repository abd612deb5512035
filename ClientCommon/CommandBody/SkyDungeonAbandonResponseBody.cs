/*
 * Returns the player's account hero and the int continent id.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SkyDungeonAbandonResponseBody : Body
	{
		public PDAccountHero myAccountHero;
		public int continentId;
	}
}
