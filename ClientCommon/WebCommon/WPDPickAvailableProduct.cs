namespace WebCommon
{
	/// <summary>
	/// Eight public ints, storeId through gearGrade, with no methods or validation.
	/// </summary>
	public class WPDPickAvailableProduct
	{
		public int storeId;
		public int categoryId;
		public int itemId;
		public int sortNo;
		public int productNo;
		public int type;
		public int gearId;
		public int gearGrade;
	}
}
