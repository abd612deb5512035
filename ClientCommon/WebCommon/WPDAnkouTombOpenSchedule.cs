/*
 * Plain class that pairs a schedule id with an integer openTime.
 */
namespace WebCommon
{
	public class WPDAnkouTombOpenSchedule
	{
		public int scheduleId;
		public int openTime;
	}
}
