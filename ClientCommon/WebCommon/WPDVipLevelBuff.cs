/*
 * Attribute buff a VIP level grants: attrId with a float value.
 */
namespace WebCommon
{
	public class WPDVipLevelBuff
	{
		public int vipLevel;
		public int attrId;
		public float value;
	}
}
