/*
 * Access reward with an accessTime, an item and count, a receivedRewardNo, and a date string.
 */
namespace WebCommon
{
	public class WPDDailyAccessReward
	{
		public int rewardNo;
		public int accessTime;
		public int itemId;
		public int count;
		public int receivedRewardNo;
		public string date;
	}
}
