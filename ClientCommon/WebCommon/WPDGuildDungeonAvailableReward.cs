/*
 * Item for each guild dungeon and rewardNo combination.
 */
namespace WebCommon
{
	public class WPDGuildDungeonAvailableReward
	{
		public int dungeonId;
		public int rewardNo;
		public int itemId;
	}
}
