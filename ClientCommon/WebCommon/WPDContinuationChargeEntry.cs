/*
 * Pairs a continuation charge entryId with a dayCount integer.
 */
namespace WebCommon
{
	public class WPDContinuationChargeEntry
	{
		public int entryId;
		public int dayCount;
	}
}
