/*
 * Day row with one fixed item and count, plus a second item and count.
 */
namespace WebCommon
{
	public class WPDDay30Reward
	{
		public int day;
		public int fixedItemId;
		public int fixedItemCount;
		public int itemId;
		public int itemCount;
	}
}
