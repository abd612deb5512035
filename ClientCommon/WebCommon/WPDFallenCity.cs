/*
 * Configuration with fields only. It holds entry and member limits, timing values, exp and gold,
 * and a float failRewardFactor. A start area is stored as x, y and z plus a radius. It ends with a
 * scene name, a boss id, a mount tier, and four rewardPick unOwnDia costs.
 */
namespace WebCommon
{
	public class WPDFallenCity
	{
		public int requiredMainQuestId;
		public int enterCount;
		public int maxMemberCount;
		public int startDelayTime;
		public int limitTime;
		public int rewardDuration;
		public int exp;
		public int ownGold;
		public float failRewardFactor;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public float startRadius;
		public string sceneName;
		public int locationId;
		public int bossMonsterId;
		public int requiredMountTier;
		public int rewardPick2UnOwnDia;
		public int rewardPick3UnOwnDia;
		public int rewardPick4UnOwnDia;
		public int rewardPickAllUnOwnDia;
	}
}
