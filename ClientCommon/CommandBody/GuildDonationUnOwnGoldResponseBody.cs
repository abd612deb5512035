/*
 * Holds the daily donation count, guildPoint, and two long gold totals, UnOwnGold and
 * guildUnOwnGold.
 */
namespace ClientCommon.CommandBody
{
	public class GuildDonationUnOwnGoldResponseBody : Body
	{
		public int dailyGuildDonationCount;
		public int guildPoint;
		public long UnOwnGold;
		public long guildUnOwnGold;
	}
}
