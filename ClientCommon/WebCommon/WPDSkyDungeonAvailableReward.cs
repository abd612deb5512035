namespace WebCommon
{
	/// <summary>
	/// Three public ints: dungeonId, rewardNo and itemId.
	/// </summary>
	public class WPDSkyDungeonAvailableReward
	{
		public int dungeonId;
		public int rewardNo;
		public int itemId;
	}
}
