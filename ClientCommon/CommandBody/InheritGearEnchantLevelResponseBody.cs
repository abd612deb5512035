/*
 * Holds gold and ownGold, enchant and awakening levels for both gears, the intheritGearOwned flag,
 * and a success flag.
 */
namespace ClientCommon.CommandBody
{
	public class InheritGearEnchantLevelResponseBody : Body
	{
		public long gold;
		public int ownGold;
		public int extractionGearEnchantLevel;
		public int extractionGearAwakeningLevel;
		public int inheritGearEnchantLevel;
		public int inheritGearAwakeningLevel;
		public bool intheritGearOwned;
		public bool success;
	}
}
