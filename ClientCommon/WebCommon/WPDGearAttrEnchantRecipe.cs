/*
 * Attr enchant cost for each level, given as gold and a material item count.
 */
namespace WebCommon
{
	public class WPDGearAttrEnchantRecipe
	{
		public int attrEnchantLevel;
		public int gold;
		public int materialItemCount;
	}
}
