/*
 * Holds one attrId and a float value, with no id field that links it to another row.
 */
namespace WebCommon
{
	public class WPDGuildBattlefieldWinnerBuff
	{
		public int attrId;
		public float value;
	}
}
