/*
 * Per-tier gear-compose recipe: successRate, magicPowder cost and three assist item ids.
 */
namespace WebCommon
{
	public class WPDUltimateGearComposeRecipe
	{
		public int tier;
		public int successRate;
		public int magicPowder;
		public int assist1ItemId;
		public int assist2ItemId;
		public int assist3ItemId;
	}
}
