/*
 * Data holder for one limited-sale product: item and count, ownership flag, total and limit
 * counts, original and discounted price, discount rate, sort order, and sell and buy tallies.
 */
namespace ClientCommon.PacketData
{
	public class PDLimitedProduct
	{
		public int productId;
		public int masterId;
		public int itemId;
		public int itemCount;
		public bool isItemOwned;
		public int totalCount;
		public int limitCount;
		public int originalPrice;
		public int price;
		public int discountRate;
		public int sortNo;
		public int sellCount;
		public int buyCount;
	}
}
