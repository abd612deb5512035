/*
 * Body subclass with hero values (hp, exp, achievePoint, magicPowder, level, four stats and
 * statPoint), the winning team number, point, ranking and exp, achieve point and magic powder
 * rewards.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBTeamBattlefieldCompletedEventBody : Body
	{
		public int hp;
		public long exp;
		public int achievePoint;
		public long magicPowder;
		public int level;
		public int statAgility;
		public int statIntelligence;
		public int statPoint;
		public int statStamina;
		public int statStrength;
		public int winnerTeamNo;
		public int point;
		public long rewardExp;
		public long rewardAchievePoint;
		public int ranking;
		public long rewardMagicPowder;
	}
}
