/*
 * Links a gearType to one runeId and holds nothing else.
 */
namespace WebCommon
{
	public class WPDGearTypeRune
	{
		public int gearType;
		public int runeId;
	}
}
