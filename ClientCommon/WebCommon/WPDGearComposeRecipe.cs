/*
 * Compose cost, given as a magicPowder amount for a tier.
 */
namespace WebCommon
{
	public class WPDGearComposeRecipe
	{
		public int tier;
		public int magicPowder;
	}
}
