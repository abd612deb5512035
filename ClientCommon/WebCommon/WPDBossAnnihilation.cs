/*
 * Configuration record with public fields and no logic. It holds entry requirements, timing
 * values, member and play limits, a mount tier, and two areas. The start area and the spawn area
 * are each given as separate x, y and z floats plus a radius.
 */
namespace WebCommon
{
	public class WPDBossAnnihilation
	{
		public int requiredMainQuestId;
		public string sceneName;
		public int startDelayTime;
		public int limitTime;
		public int rewardDuration;
		public int maxMemberCount;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public float startRadius;
		public float spawnXPosition;
		public float spawnYPosition;
		public float spawnZPosition;
		public float spawnRadius;
		public int bossTargetingInterval;
		public int locationId;
		public int teleportConsumeFp;
		public int maxPlayCount;
		public int requiredMountTier;
	}
}
