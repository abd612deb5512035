namespace WebCommon
{
	/// <summary>
	/// Matches WPDTournamentArenaFinalReward field for field, including the long exp.
	/// </summary>
	public class WPDTournamentArenaTrialReward
	{
		public int tradition;
		public long exp;
		public int pointPerExp;
		public int expPointLimit;
		public int achievePoint;
		public int pointPerAchievePoint;
		public int achievePointLimit;
		public int famePoint;
		public int pointPerFamePoint;
		public int famePointLimit;
	}
}
