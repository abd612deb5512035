/*
 * Reward row with a type, an item and count, and two pet ids.
 */
namespace WebCommon
{
	public class WPDFirstChargeEventReward
	{
		public int rewardNo;
		public int type;
		public int itemId;
		public int itemCount;
		public int petId;
		public int petInstanceId;
	}
}
