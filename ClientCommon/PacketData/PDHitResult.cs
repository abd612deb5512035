/*
 * Result of one hit: damage values, dodge, block and critical flags, the attacker, skill data,
 * abnormal state ids and a position.
 */
namespace ClientCommon.PacketData
{
	public class PDHitResult
	{
		public int hpDamage;
		public int hitCount;
		public int skillId;
		public bool isDodged;
		public int damage;
		public bool isBlocked;
		public bool isCritical;
		public PDAttacker attacker;
		public int abnormalStateId;
		public long[] removedAbnormalStateEffects;
		public long abnormalStateInstanceId;
		public int skillLevel;
		public int skillInstanceId;
		public PDVector3 position;
	}
}
