namespace WebCommon
{
	/// <summary>
	/// Holds int settings, a scene string, four float start values and a bool pkEnabled.
	/// </summary>
	public class WPDTradeShip
	{
		public int requiredMainQuestId;
		public int enterCount;
		public string sceneName;
		public int startDelayTime;
		public int limitTime;
		public int rewardDuration;
		public int maxMemberCount;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public float startRadius;
		public int objectPoint;
		/// <summary>
		/// exp2xUnOwnDia and exp3xUnOwnDia are separate ints, not a single multiplier field.
		/// </summary>
		public int exp2xUnOwnDia;
		public int exp3xUnOwnDia;
		public int locationId;
		public int teleportConsumeFp;
		public int requiredMountTier;
		public bool pkEnabled;
	}
}
