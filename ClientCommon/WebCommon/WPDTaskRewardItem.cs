namespace WebCommon
{
	/// <summary>
	/// Three public ints: entryId, itemId and count.
	/// </summary>
	public class WPDTaskRewardItem
	{
		public int entryId;
		public int itemId;
		public int count;
	}
}
