/*
 * Plain class that pairs an entry id with an integer consumeDia.
 */
namespace WebCommon
{
	public class WPDAccumulateConsumeEntry
	{
		public int entryId;
		public int consumeDia;
	}
}
