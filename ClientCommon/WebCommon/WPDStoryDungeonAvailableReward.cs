namespace WebCommon
{
	/// <summary>
	/// Four public ints: storyDungeonId, difficulty, rewardNo and itemId.
	/// </summary>
	public class WPDStoryDungeonAvailableReward
	{
		public int storyDungeonId;
		public int difficulty;
		public int rewardNo;
		public int itemId;
	}
}
