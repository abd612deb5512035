/*
 * Plain class that pairs a schedule id with an integer openTime, like the ankou tomb schedule.
 */
namespace WebCommon
{
	public class WPDArenaOpenSchedule
	{
		public int scheduleId;
		public int openTime;
	}
}
