/*
 * Item row for a rewardNo, made of an itemId and a count.
 */
namespace WebCommon
{
	public class WPDDailyActiveRewardItem
	{
		public int rewardNo;
		public int itemId;
		public int count;
	}
}
