/*
 * Body subclass that matches the final complete body field for field except that it has no
 * winnerBuffRemainingTime; it holds hero values, point, ranking and exp, fame and achieve rewards.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBTournamentArenaTrialCompleteEventBody : Body
	{
		public int hp;
		public long exp;
		public int achievePoint;
		public int famePoint;
		public int level;
		public int statAgility;
		public int statIntelligence;
		public int statPoint;
		public int statStamina;
		public int statStrength;
		public int point;
		public int ranking;
		public long rewardExp;
		public int rewardFamePoint;
		public int rewardAchievePoint;
	}
}
