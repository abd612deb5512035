/*
 * Mixes ints, strings and a bool; price is a string, so any arithmetic on it needs parsing first.
 */
namespace WebCommon
{
	public class WPDInAppProduct
	{
		public int inAppProductId;
		public string inAppProductKey;
		public string price;
		public int unOwnDia;
		public bool isAvailableFirstPurchase;
		public int firstPurchaseOwnDia;
		public int firstPurchaseDiscountRate;
	}
}
