namespace WebCommon
{
	/// <summary>
	/// Holds two int ids, four text fields, and the ints paymentMoneyType and sortNo.
	/// </summary>
	public class WPDStoreCategory
	{
		public int storeId;
		public int categoryId;
		public string name;
		public string nameKey;
		public string descriptionKey;
		public string contentKey;
		public int paymentMoneyType;
		public int sortNo;
	}
}
