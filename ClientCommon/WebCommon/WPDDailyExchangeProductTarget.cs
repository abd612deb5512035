/*
 * Per-tradition amounts for a productId: exp, gold, starEssense and heart.
 */
namespace WebCommon
{
	public class WPDDailyExchangeProductTarget
	{
		public int productId;
		public int tradition;
		public int exp;
		public int ownGold;
		public int starEssense;
		public int heart;
	}
}
