namespace WebCommon
{
	/// <summary>
	/// Four public ints, entryId, rewardNo, itemId and count, with no logic.
	/// </summary>
	public class WPDLevelUpMasterEventEntryReward
	{
		public int entryId;
		public int rewardNo;
		public int itemId;
		public int count;
	}
}
