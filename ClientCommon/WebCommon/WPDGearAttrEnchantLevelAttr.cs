/*
 * Float attribute value for a gear at a given attrEnchantLevel.
 */
namespace WebCommon
{
	public class WPDGearAttrEnchantLevelAttr
	{
		public int gearId;
		public int attrEnchantLevel;
		public int attrId;
		public float value;
	}
}
