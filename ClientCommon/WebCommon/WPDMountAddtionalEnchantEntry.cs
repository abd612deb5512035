namespace WebCommon
{
	/// <summary>
	/// Five public ints, enchantId through enchantItemCount.
	/// </summary>
	public class WPDMountAddtionalEnchantEntry
	{
		public int enchantId;
		public int entryId;
		public int requiredGold;
		public int enchantItemId;
		public int enchantItemCount;
	}
}
