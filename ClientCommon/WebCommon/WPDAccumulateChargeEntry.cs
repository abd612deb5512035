/*
 * Plain class that pairs an entry id with an integer chargeDia.
 */
namespace WebCommon
{
	public class WPDAccumulateChargeEntry
	{
		public int entryId;
		public int chargeDia;
	}
}
