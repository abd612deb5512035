/*
 * Plain data holder with three public int fields, level, entryId and value, and no methods.
 */
namespace WebCommon
{
	public class WPDHeroLevelDeadTipHighLevelEntry
	{
		public int level;
		public int entryId;
		public int value;
	}
}
