namespace WebCommon
{
	/// <summary>
	/// Four public ints: storeId, categoryId, itemId and sortNo.
	/// </summary>
	public class WPDPickCostumeAvailableProduct
	{
		public int storeId;
		public int categoryId;
		public int itemId;
		public int sortNo;
	}
}
