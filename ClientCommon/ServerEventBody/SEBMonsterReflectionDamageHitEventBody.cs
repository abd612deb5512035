/*
 * Body subclass with the same six fields as the monster abnormal state hit body: id, hp, damage,
 * hpDamage, attacker and killer.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBMonsterReflectionDamageHitEventBody : Body
	{
		public int hpDamage;
		public long monsterInstanceId;
		public int hp;
		public PDAttacker attacker;
		public int damage;
		public PDKiller killer;
	}
}
