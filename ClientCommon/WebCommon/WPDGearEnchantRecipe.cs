/*
 * Enchant cost for one enchantLevel: gold, an orichalcum id and count, and two numbered material
 * item slots, each with its own count. It also holds a protection scroll count and a successRate.
 */
namespace WebCommon
{
	public class WPDGearEnchantRecipe
	{
		public int enchantLevel;
		public int gold;
		public int orichalcumId;
		public int orichalcumCount;
		public int successRate;
		public int material1ItemId;
		public int material1ItemCount;
		public int material2ItemId;
		public int material2ItemCount;
		public int protectionScrollCount;
	}
}
