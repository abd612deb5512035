/*
 * Start and end times for the event, held as strings rather than parsed values.
 */
namespace WebCommon
{
	public class WPDDungeonKingEvent
	{
		public string startTime;
		public string endTime;
	}
}
