/*
 * Ranking reward row made of ranking, rewardNo, itemId and count, all integers.
 */
namespace WebCommon
{
	public class WPDChargeMasterEventRankingReward
	{
		public int ranking;
		public int rewardNo;
		public int itemId;
		public int count;
	}
}
