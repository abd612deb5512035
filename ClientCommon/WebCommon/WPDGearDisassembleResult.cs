/*
 * Disassemble outcome for each grade and tier: an item, an acquireRate, and amount bounds.
 */
namespace WebCommon
{
	public class WPDGearDisassembleResult
	{
		public int grade;
		public int tier;
		public int acquireItemId;
		public int acquireRate;
		public int minAmount;
		public int maxAmount;
	}
}
