/*
 * Set row of three integers: setId, enchantLevel and count.
 */
namespace WebCommon
{
	public class WPDEquippedGearEnchantSet
	{
		public int setId;
		public int enchantLevel;
		public int count;
	}
}
