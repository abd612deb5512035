namespace WebCommon
{
	/// <summary>
	/// Two public ints, rewardNo and itemId, with no methods.
	/// </summary>
	public class WPDJobBattlefieldAvailableReward
	{
		public int rewardNo;
		public int itemId;
	}
}
