/*
 * Plain class with a trophy id, an attribute id and a float value.
 */
namespace WebCommon
{
	public class WPDAchieveTrophyBuff
	{
		public int trophyId;
		public int attrId;
		public float value;
	}
}
