/*
 * Event start and end times, held as strings.
 */
namespace WebCommon
{
	public class WPDFirstChargeEvent
	{
		public string startTime;
		public string endTime;
	}
}
