namespace ClientCommon.CommandBody
{
	public class TournamentArenaTrialAbandonResponseBody : Body
	{
		public int point;
		public long rewardExp;
		public int rewardFamePoint;
		public int rewardAchievePoint;
		public int continentId;
	}
}
