/*
 * Normal enchant cost: requiredGold, two material items with counts, and a subMaterialItemType.
 */
namespace WebCommon
{
	public class WPDUltimateNormalEnchantRecipe
	{
		public int requiredGold;
		public int material1ItemId;
		public int material1ItemCount;
		public int material2ItemId;
		public int material2ItemCount;
		public int subMaterialItemType;
	}
}
