/*
 * Elemental enchant cost for each level: gold, a cardCount and a successRate.
 */
namespace WebCommon
{
	public class WPDGearElementalEnchantRecipe
	{
		public int elementalLevel;
		public int gold;
		public int cardCount;
		public int successRate;
	}
}
