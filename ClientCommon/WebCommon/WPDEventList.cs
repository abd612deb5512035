/*
 * Event list row with an eventId, a sortNo and an event name key.
 */
namespace WebCommon
{
	public class WPDEventList
	{
		public int eventId;
		public int sortNo;
		public string eventNameKey;
	}
}
