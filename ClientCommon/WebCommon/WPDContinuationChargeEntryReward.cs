/*
 * Reward row for an entryId, made of rewardNo, itemId and count.
 */
namespace WebCommon
{
	public class WPDContinuationChargeEntryReward
	{
		public int entryId;
		public int rewardNo;
		public int itemId;
		public int count;
	}
}
