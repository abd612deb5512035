/*
 * Float attribute value for a costumeId at a given level.
 */
namespace WebCommon
{
	public class WPDCostumeLevelAttr
	{
		public int costumeId;
		public int level;
		public int attrId;
		public float value;
	}
}
