/*
 * Pairs a daily charge entryId with a chargeDia amount.
 */
namespace WebCommon
{
	public class WPDDailyChargeEntry
	{
		public int entryId;
		public int chargeDia;
	}
}
