/*
 * Gem enchant recipe per awakening level and attribute: costs, one material, and a randomMinValue
 * to randomMaxValue range.
 */
namespace WebCommon
{
	public class WPDUltimateGemEnchantRecipe
	{
		public int ultimateAwakeningLevel;
		public int attrId;
		public int gold;
		public int unOwnDia;
		public int materialItemId;
		public int materialItemCount;
		public int randomMinValue;
		public int randomMaxValue;
	}
}
