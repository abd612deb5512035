namespace WebCommon
{
	/// <summary>
	/// Holds three ints, ranking, itemId and count, plus a bool owned.
	/// </summary>
	public class WPDTournamentArenaFinalRankingReward
	{
		public int ranking;
		public int itemId;
		public int count;
		public bool owned;
	}
}
