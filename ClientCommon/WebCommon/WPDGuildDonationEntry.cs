/*
 * Donation entry with an amount, a dailyLimit and a guildPoint value.
 */
namespace WebCommon
{
	public class WPDGuildDonationEntry
	{
		public int entryId;
		public int amount;
		public int dailyLimit;
		public int guildPoint;
	}
}
