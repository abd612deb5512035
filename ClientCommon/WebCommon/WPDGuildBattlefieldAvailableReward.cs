/*
 * Pairs a rewardNo with an itemId and has no other fields.
 */
namespace WebCommon
{
	public class WPDGuildBattlefieldAvailableReward
	{
		public int rewardNo;
		public int itemId;
	}
}
