/*
 * Tip entry with a name and key, level bounds, a requiredMenuActivationNo, displaySeq, repeatCount
 * and iconName.
 */
namespace WebCommon
{
	public class WPDDeadTipLowLevelEntry
	{
		public int entryId;
		public string name;
		public string nameKey;
		public int minLevel;
		public int maxLevel;
		public int requiredMenuActivationNo;
		public int displaySeq;
		public int repeatCount;
		public string iconName;
	}
}
