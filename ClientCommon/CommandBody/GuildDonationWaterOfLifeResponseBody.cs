/*
 * Holds the daily donation count, guildPoint, changed PDInventorySlot entries and the int
 * guildWaterOfLife total.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GuildDonationWaterOfLifeResponseBody : Body
	{
		public int dailyGuildDonationCount;
		public int guildPoint;
		public PDInventorySlot[] changedInventorySlots;
		public int guildWaterOfLife;
	}
}
