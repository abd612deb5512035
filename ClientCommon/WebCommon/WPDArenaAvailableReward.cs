/*
 * Plain class that pairs a reward number with an item id.
 */
namespace WebCommon
{
	public class WPDArenaAvailableReward
	{
		public int rewardNo;
		public int itemId;
	}
}
