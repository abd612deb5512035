namespace WebCommon
{
	/// <summary>
	/// Holds int entry, timing and scoring settings, a scene string, and start positions typed as
	/// doubles.
	/// </summary>
	public class WPDTournamentArenaTrial
	{
		public int requiredMainQuestId;
		public int requiredMountTier;
		public int recommendPower;
		/// <summary>
		/// maxPlayCount and maxMemberCount appear here but not in WPDTournamentArenaFinal.
		/// </summary>
		public int maxPlayCount;
		public double startXPosition;
		public double startYPosition;
		public double startZPosition;
		public int startDelayTime;
		public int limitTime;
		public int resurrectionPopupTime;
		public int resurrectionInvincibleTime;
		public int maxMemberCount;
		public int pointPerKill;
		public int locationId;
		public string sceneName;
		public int resultPopupTime;
	}
}
