/*
 * Pairs the ints inAppProductId and storeType with a priceString kept as text.
 */
namespace WebCommon
{
	public class WPDInAppProductPrice
	{
		public int inAppProductId;
		public int storeType;
		public string priceString;
	}
}
