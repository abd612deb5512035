/*
 * Round reward with a rewardId plus exp and starEssense amounts.
 */
namespace WebCommon
{
	public class WPDDailyQuestRoundReward
	{
		public int rewardId;
		public int exp;
		public int starEssense;
	}
}
