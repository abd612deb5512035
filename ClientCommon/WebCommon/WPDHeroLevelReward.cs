/*
 * Holds five public int fields that read as zero until they are assigned.
 */
namespace WebCommon
{
	public class WPDHeroLevelReward
	{
		public int rewardNo;
		public int heroLevel;
		public int ownGold;
		public int magicPowder;
		public int receivedRewardNo;
	}
}
