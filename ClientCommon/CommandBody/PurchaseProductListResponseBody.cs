/*
 * Returns the purchase products as a single PDPurchaseProduct array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PurchaseProductListResponseBody : Body
	{
		public PDPurchaseProduct[] purchaseProducts;
	}
}
