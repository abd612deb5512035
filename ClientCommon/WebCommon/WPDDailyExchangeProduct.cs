/*
 * Exchange product with store and category ids, a source money type and amount, and limitCount
 * kept beside exchangedCount.
 */
namespace WebCommon
{
	public class WPDDailyExchangeProduct
	{
		public int productId;
		public int storeId;
		public int categoryId;
		public int sourceMoneyType;
		public int sourceMoneyAmount;
		public int limitCount;
		public int exchangedCount;
	}
}
