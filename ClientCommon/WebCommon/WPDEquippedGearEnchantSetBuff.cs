/*
 * Attaches an attrId and a float value to an enchant setId.
 */
namespace WebCommon
{
	public class WPDEquippedGearEnchantSetBuff
	{
		public int setId;
		public int attrId;
		public float value;
	}
}
