namespace WebCommon
{
	/// <summary>
	/// Two public ints, rewardNo and itemId, with no behavior.
	/// </summary>
	public class WPDTeamBattlefieldAvailableReward
	{
		public int rewardNo;
		public int itemId;
	}
}
