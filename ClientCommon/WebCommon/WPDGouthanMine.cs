/*
 * Mine configuration with an entry requirement, a miningCount, and start and safezone areas, each
 * stored as x, y and z plus a radius. It ends with a locationId and a pkEnabled flag.
 */
namespace WebCommon
{
	public class WPDGouthanMine
	{
		public int requiredMainQuestId;
		public int miningCount;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public float startRadius;
		public float safezoneXPosition;
		public float safezoneYPosition;
		public float safezoneZPosition;
		public float safezoneRadius;
		public int locationId;
		public bool pkEnabled;
	}
}
