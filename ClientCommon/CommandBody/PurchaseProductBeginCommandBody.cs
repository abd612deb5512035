/*
 * Carries the product id, product type and store type, all as ints.
 */
namespace ClientCommon.CommandBody
{
	public class PurchaseProductBeginCommandBody : Body
	{
		public int productId;
		public int productType;
		public int storeType;
	}
}
