/*
 * Item for each gold dungeon, tradition and rewardNo combination.
 */
namespace WebCommon
{
	public class WPDGoldDungeonAvailableReward
	{
		public int goldDungeonId;
		public int tradition;
		public int rewardNo;
		public int itemId;
	}
}
