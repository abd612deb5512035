/*
 * Entry with a requiredClearCount and an itemId with its itemCount.
 */
namespace WebCommon
{
	public class WPDDungeonKingEventEntry
	{
		public int entryId;
		public int requiredClearCount;
		public int itemId;
		public int itemCount;
	}
}
