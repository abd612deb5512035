/*
 * Float maxValue of a rune for a gear at a given grade.
 */
namespace WebCommon
{
	public class WPDGearRuneEnchantSetting
	{
		public int gearId;
		public int grade;
		public int runeId;
		public float maxValue;
	}
}
