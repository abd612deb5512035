/*
 * Grade row with names, a maxGearAttrEnchantLevel and a runeEnchantEnabled flag.
 */
namespace WebCommon
{
	public class WPDGrade
	{
		public int grade;
		public string name;
		public string nameKey;
		public int maxGearAttrEnchantLevel;
		public bool runeEnchantEnabled;
	}
}
