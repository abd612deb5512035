namespace WebCommon
{
	/// <summary>
	/// Holds int settings, scene and name strings, and four float start values.
	/// </summary>
	public class WPDSkyDungeon
	{
		public int dungeonId;
		public int continentId;
		public string name;
		public string nameKey;
		public int requiredMainQuestId;
		public int maxMemberCount;
		public string sceneName;
		public int startDelayTime;
		public int limitTime;
		public int rewardDuration;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public float startRadius;
		public int locationId;
		public int requiredConsumeFp;
		public int requiredMountTier;
		/// <summary>
		/// Four ints, rewardPick2, 3, 4 and All UnOwnDia; WPDStoryDungeon declares the same four.
		/// </summary>
		public int rewardPick2UnOwnDia;
		public int rewardPick3UnOwnDia;
		public int rewardPick4UnOwnDia;
		public int rewardPickAllUnOwnDia;
	}
}
