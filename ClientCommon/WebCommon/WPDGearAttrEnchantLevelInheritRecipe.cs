/*
 * Inherit cost at an attrEnchantLevel, given as gold, goldRate and unOwnDia.
 */
namespace WebCommon
{
	public class WPDGearAttrEnchantLevelInheritRecipe
	{
		public int attrEnchantLevel;
		public int gold;
		public int goldRate;
		public int unOwnDia;
	}
}
