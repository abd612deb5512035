/*
 * Pairs a daily quest rewardId with an exp amount.
 */
namespace WebCommon
{
	public class WPDDailyQuestReward
	{
		public int rewardId;
		public int exp;
	}
}
