namespace WebCommon
{
	/// <summary>
	/// Login reward item with counts, a receivedRewardNo, and a date kept as a string.
	/// </summary>
	public class WPDContinuationLoginRewardItem
	{
		public int loginCount;
		public int rewardNo;
		public int itemId;
		public int count;
		public int receivedRewardNo;
		public string date;
	}
}
