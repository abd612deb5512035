/*
 * Normal enchant result row: the attribute, type and float value for a materialGearId.
 */
namespace WebCommon
{
	public class WPDUltimateNormalEnchantResult
	{
		public int materialGearId;
		public int attrId;
		public int type;
		public float value;
	}
}
