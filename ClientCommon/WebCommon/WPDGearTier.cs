/*
 * Tier row with a maxElementalLevel and an attrEnchantEnabled flag.
 */
namespace WebCommon
{
	public class WPDGearTier
	{
		public int tier;
		public int maxElementalLevel;
		public bool attrEnchantEnabled;
	}
}
