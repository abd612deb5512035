/*
 * Rune enchant cost for each tier and grade: gold and a material count.
 */
namespace WebCommon
{
	public class WPDGearRuneEnchantRecipe
	{
		public int tier;
		public int grade;
		public int gold;
		public int materialItemCount;
	}
}
