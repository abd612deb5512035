/*
 * Returns the player's account hero and the int continent id to go back to.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SecretChamberAbandonResponseBody : Body
	{
		public PDAccountHero myAccountHero;
		public int continentId;
	}
}
