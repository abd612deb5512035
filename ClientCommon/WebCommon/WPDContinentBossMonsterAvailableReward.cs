/*
 * Links a continentId and a rewardNo to one itemId.
 */
namespace WebCommon
{
	public class WPDContinentBossMonsterAvailableReward
	{
		public int continentId;
		public int rewardNo;
		public int itemId;
	}
}
