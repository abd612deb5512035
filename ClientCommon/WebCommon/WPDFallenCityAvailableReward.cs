/*
 * Pairs a rewardNo with an itemId and has no other fields.
 */
namespace WebCommon
{
	public class WPDFallenCityAvailableReward
	{
		public int rewardNo;
		public int itemId;
	}
}
