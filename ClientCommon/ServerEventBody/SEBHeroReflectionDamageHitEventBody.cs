/*
 * Body subclass with hp, damage and hpDamage integers plus PDKiller and PDAttacker records for one
 * account hero.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBHeroReflectionDamageHitEventBody : Body
	{
		public int accountHeroId;
		public int hp;
		public int damage;
		public PDKiller killer;
		public int hpDamage;
		public PDAttacker attacker;
	}
}
