/*
 * Plain class of arena settings: required quest, recommend power, scene and start point, timings,
 * a member cap, kill and winner points, winner buff duration, location, teleport fp, a play cap,
 * mount tier and invincible time.
 */
namespace WebCommon
{
	public class WPDArena
	{
		public int requiredMainQuestId;
		public int recommendPower;
		public string sceneName;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public int startDelayTime;
		public int limitTime;
		public int maxMemberCount;
		public int pointPerKill;
		public int winnerPoint;
		public int winnerBuffDuration;
		public int locationId;
		public int teleportConsumeFp;
		public int maxPlayCount;
		public int requiredMountTier;
		public int resurrectionInvincibleTime;
	}
}
