/*
 * Package product with its buy count and buy limit, image name, in-app product id and key, and a
 * display price string.
 */
namespace ClientCommon.PacketData
{
	public class PDPackageProduct
	{
		public int productId;
		public int buyCount;
		public int buyLimitCount;
		public string imageName;
		public int inAppProductId;
		public string inAppProductKey;
		public string priceString;
	}
}
