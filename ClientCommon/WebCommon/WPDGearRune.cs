/*
 * Rune row that pairs an attrId with a material item id.
 */
namespace WebCommon
{
	public class WPDGearRune
	{
		public int runeId;
		public int attrId;
		public int materialItemId;
	}
}
