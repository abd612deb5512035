/*
 * Holds an int dia, both gears' attribute enchant levels and inheritGearOwned, with no success
 * field.
 */
namespace ClientCommon.CommandBody
{
	public class InheritGearAttrEnchantLevelbyDiaResponseBody : Body
	{
		public int dia;
		public int extractionGearAttrEnchantLevel;
		public int inheritGearAttrEnchantLevel;
		public bool inheritGearOwned;
	}
}
