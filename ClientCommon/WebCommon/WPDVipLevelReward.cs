/*
 * VIP level reward keyed by vipLevel and rewardNo, with item, count and pet ids.
 */
namespace WebCommon
{
	public class WPDVipLevelReward
	{
		public int vipLevel;
		public int rewardNo;
		public int type;
		public int itemId;
		public int count;
		public int petId;
		public int petInstanceId;
	}
}
