using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBMonsterReflectionDamageHitEventBody : Body
	{
		public int hpDamage;
		public long monsterInstanceId;
		public PDAttacker attacker;
		public int hp;
		public PDKiller killer;
		public int damage;
	}
}
