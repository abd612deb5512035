namespace WebCommon
{
	/// <summary>
	/// Holds the ints enchantId and requiredMountTier around a string nameKey.
	/// </summary>
	public class WPDMountAddtionalEnchat
	{
		public int enchantId;
		public string nameKey;
		public int requiredMountTier;
	}
}
