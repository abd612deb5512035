/*
 * Attribute row for a gear instance and rewardId, with a type, an attrId and a float value.
 */
namespace WebCommon
{
	public class WPDGearInstanceAttr
	{
		public int gearInstanceId;
		public int rewardId;
		public int type;
		public int attrId;
		public float value;
	}
}
