/*
 * Ranking and rewardNo row that names an itemId and its count.
 */
namespace WebCommon
{
	public class WPDBossSlayerEventRankingReward
	{
		public int ranking;
		public int rewardNo;
		public int itemId;
		public int count;
	}
}
