/*
 * Holds changed PDInventorySlot entries, guildPoint and dailyBuyProductCount as ints.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GuildProductBuyResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public int guildPoint;
		public int dailyBuyProductCount;
	}
}
