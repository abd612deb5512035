/*
 * Arena defeat event body: hero hp, long exp, achieve point, level, stat points and the agility,
 * intelligence, stamina and strength stats, then the match point and the long exp and achieve
 * point rewards.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBArenaDefeatEventBody : Body
	{
		public int hp;
		public long exp;
		public int achievePoint;
		public int level;
		public int statAgility;
		public int statIntelligence;
		public int statPoint;
		public int statStamina;
		public int statStrength;
		public int point;
		public long rewardExp;
		public int rewardAchievePoint;
	}
}
