namespace WebCommon
{
	/// <summary>
	/// Holds ints for ids and prices, a float discountRate, a bool isItemOwned, and start and end
	/// times as strings.
	/// </summary>
	public class WPDProduct
	{
		public int storeId;
		public int categoryId;
		public int productId;
		public int itemId;
		public bool isItemOwned;
		public int originalPrice;
		public int price;
		public float discountRate;
		public int sortNo;
		public string startTime;
		public string endTime;
		public int tagType;
	}
}
