/*
 * One lucky bag reward entry: the required bag count, reward type, item id and count, exchangeable
 * count and sort order.
 */
namespace ClientCommon.PacketData
{
	public class PDLuckyBagEventRewardEntry
	{
		public int entryId;
		public int requiredLuckyBagCount;
		public int type;
		public int itemId;
		public int itemCount;
		public int exchangeableCount;
		public int sortNo;
	}
}
