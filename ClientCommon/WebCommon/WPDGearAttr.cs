/*
 * Attribute range for a gear, with a short type, float bounds and a double ultimate max.
 */
namespace WebCommon
{
	public class WPDGearAttr
	{
		public int gearId;
		public short type;
		public int attrId;
		public float minValue;
		public float maxValue;
		public double ultimateNormalEnchantMaxValue;
	}
}
