/*
 * Rune on a warehoused gear, keyed by accountHeroGearId, with runeId and value.
 */
namespace WebCommon
{
	public class WPDWarehouseSlotGearRune
	{
		public string accountHeroGearId;
		public int runeId;
		public float value;
	}
}
