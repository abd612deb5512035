/*
 * Holds gold and ownGold, both gears' attribute enchant levels, the inheritGearOwned flag and a
 * success flag.
 */
namespace ClientCommon.CommandBody
{
	public class InheritGearAttrEnchantLevelResponseBody : Body
	{
		public long gold;
		public int ownGold;
		public int extractionGearAttrEnchantLevel;
		public int inheritGearAttrEnchantLevel;
		public bool inheritGearOwned;
		public bool success;
	}
}
