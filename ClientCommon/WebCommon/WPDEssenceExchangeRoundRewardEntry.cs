/*
 * Numbered round reward entry with an item, a count and an owned flag.
 */
namespace WebCommon
{
	public class WPDEssenceExchangeRoundRewardEntry
	{
		public int continentId;
		public int round;
		public int entryNo;
		public int itemId;
		public int count;
		public bool owned;
	}
}
