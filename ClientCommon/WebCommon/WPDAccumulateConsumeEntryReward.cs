/*
 * Plain class with entry id, reward number, item id and count, the same shape as the charge
 * reward.
 */
namespace WebCommon
{
	public class WPDAccumulateConsumeEntryReward
	{
		public int entryId;
		public int rewardNo;
		public int itemId;
		public int count;
	}
}
