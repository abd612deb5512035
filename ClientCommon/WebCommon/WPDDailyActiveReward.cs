/*
 * Reward row with an activePoint threshold, gold, magicPowder and vipPoint amounts, a
 * receivedRewardNo, and a date string.
 */
namespace WebCommon
{
	public class WPDDailyActiveReward
	{
		public int rewardNo;
		public int activePoint;
		public int ownGold;
		public int magicPowder;
		public int receivedRewardNo;
		public int vipPoint;
		public string date;
	}
}
