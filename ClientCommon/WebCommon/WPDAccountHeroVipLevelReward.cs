/*
 * Plain class that holds only an integer vipLevel.
 */
namespace WebCommon
{
	public class WPDAccountHeroVipLevelReward
	{
		public int vipLevel;
	}
}
