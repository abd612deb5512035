/*
 * Has the same three int fields as WPDHeroLevelDeadTipHighLevelEntry, but is a distinct type with
 * no shared base.
 */
namespace WebCommon
{
	public class WPDHeroLevelGrowthEntry
	{
		public int level;
		public int entryId;
		public int value;
	}
}
