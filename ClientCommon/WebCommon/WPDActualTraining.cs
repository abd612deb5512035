/*
 * Plain class with a required main quest id, available and additional available time, a scene
 * name, start coordinates, a location id and a pkEnabled flag.
 */
namespace WebCommon
{
	public class WPDActualTraining
	{
		public int requiredMainQuestId;
		public int availableTime;
		public string sceneName;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public int locationId;
		public int additionalAvailableTime;
		public bool pkEnabled;
	}
}
