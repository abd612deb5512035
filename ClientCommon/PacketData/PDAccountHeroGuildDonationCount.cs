/*
 * Pairs a guild donation entry id with a count.
 */
namespace ClientCommon.PacketData
{
	public class PDAccountHeroGuildDonationCount
	{
		public int entryId;
		public int count;
	}
}
