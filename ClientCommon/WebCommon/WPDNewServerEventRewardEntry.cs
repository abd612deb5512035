namespace WebCommon
{
	/// <summary>
	/// Six public ints, vipLevel through ownDia, with no methods.
	/// </summary>
	public class WPDNewServerEventRewardEntry
	{
		public int vipLevel;
		public int day;
		public int type;
		public int itemId;
		public int itemCount;
		public int ownDia;
	}
}
