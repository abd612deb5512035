/*
 * Plain class that pairs an attribute id with a float value.
 */
namespace WebCommon
{
	public class WPDArenaWinnerBuff
	{
		public int attrId;
		public float value;
	}
}
