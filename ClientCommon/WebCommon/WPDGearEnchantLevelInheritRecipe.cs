/*
 * Inherit cost at an enchantLevel, given as gold, goldRate and unOwnDia.
 */
namespace WebCommon
{
	public class WPDGearEnchantLevelInheritRecipe
	{
		public int enchantLevel;
		public int gold;
		public int goldRate;
		public int unOwnDia;
	}
}
