/*
 * Item row in a round reward item group, made of an itemId and a count.
 */
namespace WebCommon
{
	public class WPDDailyQuestRoundRewardItem
	{
		public int rewardItemGroupId;
		public int itemId;
		public int count;
	}
}
