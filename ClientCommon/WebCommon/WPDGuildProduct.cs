/*
 * Product with a requiredGuildLevel, a daily limit, a guildPoint value, an item and count, and a
 * sortNo.
 */
namespace WebCommon
{
	public class WPDGuildProduct
	{
		public int productId;
		public int requiredGuildLevel;
		public int dailyChangeLimit;
		public int guildPoint;
		public int itemId;
		public int count;
		public int sortNo;
	}
}
