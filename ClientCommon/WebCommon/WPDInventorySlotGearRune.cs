/*
 * accountHeroGearId is a string, while runeId is an int and value is a float.
 */
namespace WebCommon
{
	public class WPDInventorySlotGearRune
	{
		public string accountHeroGearId;
		public int runeId;
		public float value;
	}
}
