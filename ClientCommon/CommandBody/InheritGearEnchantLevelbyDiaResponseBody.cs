/*
 * Holds an int dia with enchant and awakening levels of both gears and the intheritGearOwned flag.
 */
namespace ClientCommon.CommandBody
{
	public class InheritGearEnchantLevelbyDiaResponseBody : Body
	{
		public int dia;
		public int extractionGearEnchantLevel;
		public int extractionGearAwakeningLevel;
		public int inheritGearEnchantLevel;
		public int inheritGearAwakeningLevel;
		public bool intheritGearOwned;
	}
}
