namespace WebCommon
{
	/// <summary>
	/// Six public ints: breathId, tier and two item id and count pairs.
	/// </summary>
	public class WPDMountBreathTier
	{
		public int breathId;
		public int tier;
		public int enchantItemId;
		public int enchantItemCount;
		public int evolutionItemId;
		public int evolutionItemCount;
	}
}
