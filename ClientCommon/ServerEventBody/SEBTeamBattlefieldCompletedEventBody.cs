namespace ClientCommon.ServerEventBody
{
	public class SEBTeamBattlefieldCompletedEventBody : Body
	{
		public int point;
		public int winnerTeamNo;
		public long rewardExp;
		public long rewardAchievePoint;
		public int ranking;
		public long rewardMagicPowder;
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
	}
}
