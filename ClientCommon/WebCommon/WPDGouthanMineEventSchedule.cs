/*
 * Schedule with start and end times stored as ints rather than strings, plus a float rewardFactor.
 */
namespace WebCommon
{
	public class WPDGouthanMineEventSchedule
	{
		public int scheduleId;
		public int startTime;
		public int endTime;
		public float rewardFactor;
	}
}
