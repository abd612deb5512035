/*
 * Item row in a reward item group, made of an itemId and a count.
 */
namespace WebCommon
{
	public class WPDDailyQuestRewardItem
	{
		public int rewardItemGroupId;
		public int itemId;
		public int count;
	}
}
