namespace WebCommon
{
	/// <summary>
	/// Same twelve-int layout as WPDMagicPowderExchangeProduct, except that pickPoint stands where
	/// price does.
	/// </summary>
	public class WPDPickPointExchangeProduct
	{
		public int productId;
		public int storeId;
		public int categoryId;
		public int division;
		public int pickPoint;
		public int type;
		public int gearId;
		public int itemId;
		public int itemCount;
		public int limitCount;
		public int sortNo;
		public int exchangedCount;
	}
}
