/*
 * Gem creation recipe: gold and gem-piece count needed for itemId, with its successRate.
 */
namespace WebCommon
{
	public class WPDUltimateGemCreateRecipe
	{
		public int itemId;
		public int requiredGold;
		public int ultimateGemPieceId;
		public int requiredCount;
		public int successRate;
	}
}
