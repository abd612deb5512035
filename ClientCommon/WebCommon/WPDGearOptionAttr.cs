/*
 * Per-grade option attribute; its bounds are ints here, while WPDGearAttr uses floats.
 */
namespace WebCommon
{
	public class WPDGearOptionAttr
	{
		public int gearId;
		public int grade;
		public int attrId;
		public int minValue;
		public int maxValue;
		public double ultimateNormalEnchantMaxValue;
	}
}
