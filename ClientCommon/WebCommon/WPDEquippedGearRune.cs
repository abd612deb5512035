/*
 * Rune id and float value on a gear identified by a string id.
 */
namespace WebCommon
{
	public class WPDEquippedGearRune
	{
		public string accountHeroGearId;
		public int runeId;
		public float value;
	}
}
