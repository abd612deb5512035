namespace WebCommon
{
	/// <summary>
	/// Mostly int settings, plus two float factors: clearCrackRewardFactor and failRewardFactor.
	/// </summary>
	public class WPDSecretChamber
	{
		public int requiredMainQuestId;
		public int enterCount;
		public int maxMemberCount;
		public int startDelayTime;
		public int limitTime;
		public int rewardDuration;
		public int beadPowder;
		/// <summary>
		/// exp is an int here, unlike the long exp in WPDMainQuest.
		/// </summary>
		public int exp;
		public int ownGold;
		public float clearCrackRewardFactor;
		public float failRewardFactor;
		public int locationId;
		public int requiredMountTier;
	}
}
