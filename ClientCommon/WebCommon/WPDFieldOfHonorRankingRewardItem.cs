/*
 * Item and count for the band of ranks from minRank to maxRank.
 */
namespace WebCommon
{
	public class WPDFieldOfHonorRankingRewardItem
	{
		public int minRank;
		public int maxRank;
		public int itemId;
		public int itemCount;
	}
}
