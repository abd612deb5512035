namespace WebCommon
{
	/// <summary>
	/// Holds three int ids and a value typed as double rather than float.
	/// </summary>
	public class WPDMountAdditionalEnchantEntryAttr
	{
		public int enchantId;
		public int entryId;
		public int attrId;
		public double value;
	}
}
