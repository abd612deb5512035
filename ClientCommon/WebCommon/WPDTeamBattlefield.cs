namespace WebCommon
{
	/// <summary>
	/// Shares its leading fields with WPDJobBattlefield, with maxMemberCountPerTeam in place of the
	/// per-job count.
	/// </summary>
	public class WPDTeamBattlefield
	{
		public int requiredMainQuestId;
		public int requiredMountTier;
		public int recommendPower;
		public string sceneName;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public float startRadius;
		public int startDelayTime;
		public int limitTime;
		public int openTime;
		public int maxMemberCount;
		public int maxMemberCountPerTeam;
		public int pointPerKill;
		public int rewardDuration;
		public int maxPlayCount;
		public int locationId;
		/// <summary>
		/// Adds three ints beyond the job version: battleDelayTime, resurrectionInvincibleTime and
		/// winPoint.
		/// </summary>
		public int battleDelayTime;
		public int resurrectionInvincibleTime;
		public int winPoint;
	}
}
