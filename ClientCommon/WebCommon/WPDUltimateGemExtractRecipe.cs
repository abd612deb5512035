/*
 * Gem extraction: how many ultimateGemPieceId pieces extracting itemId yields.
 */
namespace WebCommon
{
	public class WPDUltimateGemExtractRecipe
	{
		public int itemId;
		public int ultimateGemPieceId;
		public int acquiredCount;
	}
}
