/*
 * Product row with a masterId, price, itemId, count and an owned flag.
 */
namespace WebCommon
{
	public class WPDCostumeProduct
	{
		public int masterId;
		public int productId;
		public int unOwnDiaPrice;
		public int itemId;
		public bool owned;
		public int count;
	}
}
