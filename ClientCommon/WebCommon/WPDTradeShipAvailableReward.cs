namespace WebCommon
{
	/// <summary>
	/// Holds the ints tradition, rewardNo and itemId, plus a bool isAdvanced.
	/// </summary>
	public class WPDTradeShipAvailableReward
	{
		public int tradition;
		public int rewardNo;
		public int itemId;
		public bool isAdvanced;
	}
}
