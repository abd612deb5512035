/*
 * Configuration with fields only. It holds free challenge counts, an additional challenge cost, a
 * waiting time and its reset cost, timing values, and a ranking reward interval. A scene name
 * follows, then start and target points, each stored as separate x, y and z floats.
 */
namespace WebCommon
{
	public class WPDFieldOfHonor
	{
		public int requiredMainQuestId;
		public int freeChallengeCount;
		public int additionalChallengeUnOwnDia;
		public int waitingTimeResetUnOwnDia;
		public int waitingTime;
		public int startDelayTime;
		public int limitTime;
		public int rewardDuration;
		public int rankingRewardInterval;
		public string sceneName;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public float targetXPosition;
		public float targetYPosition;
		public float targetZPosition;
		public int locationId;
	}
}
