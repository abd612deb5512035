/*
 * Ranking reward row made of ranking, rewardNo, itemId and count.
 */
namespace WebCommon
{
	public class WPDConsumeMasterEventRankingReward
	{
		public int ranking;
		public int rewardNo;
		public int itemId;
		public int count;
	}
}
