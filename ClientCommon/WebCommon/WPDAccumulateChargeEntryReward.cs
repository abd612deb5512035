/*
 * Plain class keyed by entry id and reward number that names an item id and a count.
 */
namespace WebCommon
{
	public class WPDAccumulateChargeEntryReward
	{
		public int entryId;
		public int rewardNo;
		public int itemId;
		public int count;
	}
}
