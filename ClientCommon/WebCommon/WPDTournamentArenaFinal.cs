namespace WebCommon
{
	/// <summary>
	/// Holds int timing and scoring settings, a scene string, and start positions typed as doubles.
	/// </summary>
	public class WPDTournamentArenaFinal
	{
		public int cutoffRanking;
		/// <summary>
		/// The start positions are doubles here, unlike the float positions in most of these
		/// classes.
		/// </summary>
		public double startXPosition;
		public double startYPosition;
		public double startZPosition;
		public int startDelayTime;
		public int limitTime;
		public int resurrectionPopupTime;
		public int resurrectionInvincibleTime;
		public int pointPerKill;
		public int winnerPoint;
		public int winnerBuffDuration;
		public int locationId;
		public string sceneName;
		public int resultPopupTime;
	}
}
