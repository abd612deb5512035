/*
 * Float attribute value for a gear at a given enchantLevel.
 */
namespace WebCommon
{
	public class WPDGearEnchantLevelAttr
	{
		public int gearId;
		public int enchantLevel;
		public int attrId;
		public float value;
	}
}
