/*
 * Gold cost to inherit a given elementalLevel.
 */
namespace WebCommon
{
	public class WPDGearElementalLevelInheritRecipe
	{
		public int elementalLevel;
		public int gold;
	}
}
