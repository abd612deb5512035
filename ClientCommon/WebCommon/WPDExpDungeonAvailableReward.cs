/*
 * Item for each dungeon, tradition and rewardNo combination.
 */
namespace WebCommon
{
	public class WPDExpDungeonAvailableReward
	{
		public int expDungeonId;
		public int tradition;
		public int rewardNo;
		public int itemId;
	}
}
