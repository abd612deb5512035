/*
 * Stat row for one tradition, hero and level. It holds requiredLevelUpExp, hp and mp caps and
 * recovery, offense and defense values, accuracy, dodge, critical and block as ints. Attack speed,
 * move speed and recommendBattlePower are floats.
 */
namespace WebCommon
{
	public class WPDHeroLevel
	{
		public int tradition;
		public int heroId;
		public int level;
		public int requiredLevelUpExp;
		public int maxHp;
		public int maxMp;
		public int hpRecovery;
		public int mpRecovery;
		public int physicalOffense;
		public int magicalOffense;
		public int physicalDefense;
		public int magicalDefense;
		public int accuracy;
		public int dodge;
		public int critical;
		public int block;
		public float attackSpeed;
		public float moveSpeed;
		public float recommendBattlePower;
	}
}
