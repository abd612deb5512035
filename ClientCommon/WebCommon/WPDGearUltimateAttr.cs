/*
 * Ultimate attribute range with double bounds and a gemId.
 */
namespace WebCommon
{
	public class WPDGearUltimateAttr
	{
		public int gearId;
		public int type;
		public int attrId;
		public double minValue;
		public double maxValue;
		public int gemId;
	}
}
