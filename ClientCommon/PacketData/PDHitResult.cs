namespace ClientCommon.PacketData
{
	public class PDHitResult
	{
		public int hpDamage;
		public bool isDodged;
		public int damage;
		public bool isBlocked;
		public bool isCritical;
		public PDAttacker attacker;
		public int skillId;
		public PDVector3 position;
		public int hitCount;
		public int abnormalStateId;
		public long[] removedAbnormalStateEffects;
		public long abnormalStateInstanceId;
		public int skillLevel;
		public int skillInstanceId;
	}
}
