/*
 * Plain class of settings: entry, wave and member counts, scene, timings, start and spawn points,
 * boss targeting interval, point values, exp multiplier costs, location, teleport fp and mount
 * tier.
 */
namespace WebCommon
{
	public class WPDAnkouTomb
	{
		public int requiredMainQuestId;
		public int enterCount;
		public int waveCount;
		public string sceneName;
		public int startDelayTime;
		public int limitTime;
		public int rewardDuration;
		public int maxMemberCount;
		/// <summary>
		/// The start area and the spawn area are each three float coordinates plus a radius field
		/// of their own.
		/// </summary>
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public float startRadius;
		public float spawnXPosition;
		public float spawnYPosition;
		public float spawnZPosition;
		public float spawnRadius;
		public int bossTargetingInterval;
		public int monsterPoint;
		public int bossPoint;
		public int exp2xUnOwnDia;
		public int exp3xUnOwnDia;
		public int locationId;
		public int teleportConsumeFp;
		public int requiredMountTier;
	}
}
