/*
 * Exp amount for the band of ranks from minRank to maxRank.
 */
namespace WebCommon
{
	public class WPDFieldOfHonorRankingReward
	{
		public int minRank;
		public int maxRank;
		public int exp;
	}
}
