/*
 * Holds rewardNo, itemId and count as public ints, with no methods.
 */
namespace WebCommon
{
	public class WPDHeroLevelRewardItem
	{
		public int rewardNo;
		public int itemId;
		public int count;
	}
}
