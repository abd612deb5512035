/*
 * Elemental change cost in dia for each elementalLevel.
 */
namespace WebCommon
{
	public class WPDGearElementalChangeRecipe
	{
		public int elementalLevel;
		public int dia;
	}
}
