/*
 * Attaches an attrId and a float value to a grade setId.
 */
namespace WebCommon
{
	public class WPDEquippedGearGradeSetBuff
	{
		public int setId;
		public int attrId;
		public float value;
	}
}
