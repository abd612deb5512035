/*
 * Gear type with a category, names, an attr enchant material item, and separate attr and rune
 * enchant flags.
 */
namespace WebCommon
{
	public class WPDGearType
	{
		public int gearType;
		public int category;
		public string name;
		public string nameKey;
		public int attrEnchantMaterialItemId;
		public bool attrEnchantEnabled;
		public bool runeEnchantEnabled;
	}
}
