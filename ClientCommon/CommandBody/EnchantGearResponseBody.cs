/*
 * Body payload with a success flag, changed slots, gold as a long, ownGold as an int, the gear
 * enchant level and gearOwned.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class EnchantGearResponseBody : Body
	{
		public bool success;
		public PDInventorySlot[] changedInventorySlots;
		public long gold;
		public int ownGold;
		public int gearEnchantLevel;
		public bool gearOwned;
	}
}
