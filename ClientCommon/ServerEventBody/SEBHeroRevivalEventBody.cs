/*
 * Body subclass with an account hero id, a PDVector3 position, hp and a float revival
 * invincibility remaining time.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBHeroRevivalEventBody : Body
	{
		public PDVector3 position;
		public int accountHeroId;
		public int hp;
		public float revivalInvincibilityRemainingTime;
	}
}
