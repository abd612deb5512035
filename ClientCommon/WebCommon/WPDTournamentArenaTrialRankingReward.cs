namespace WebCommon
{
	/// <summary>
	/// Has the same four fields as WPDTournamentArenaFinalRankingReward, as a separate class.
	/// </summary>
	public class WPDTournamentArenaTrialRankingReward
	{
		public int ranking;
		public int itemId;
		public int count;
		public bool owned;
	}
}
