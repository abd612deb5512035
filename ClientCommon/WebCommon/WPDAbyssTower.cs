/*
 * Plain class with a required main quest id, a start delay, a limit time and a location id.
 */
namespace WebCommon
{
	public class WPDAbyssTower
	{
		public int requiredMainQuestId;
		public int startDelayTime;
		public int limitTime;
		public int locationId;
	}
}
