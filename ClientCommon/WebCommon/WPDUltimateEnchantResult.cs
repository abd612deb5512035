/*
 * Ultimate enchant outcome: the attribute and increaseRate a gear gets at an awakening level.
 */
namespace WebCommon
{
	public class WPDUltimateEnchantResult
	{
		public int ultimateAwakeningLevel;
		public int gearId;
		public int attrId;
		public int increaseRate;
	}
}
