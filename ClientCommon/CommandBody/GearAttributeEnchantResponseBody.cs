/*
 * Body payload with gold as a long, ownGold as an int, changed slots, attrEnchantLevel and
 * gearOwned.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GearAttributeEnchantResponseBody : Body
	{
		public long gold;
		public int ownGold;
		public PDInventorySlot[] changedInventorySlots;
		public int attrEnchantLevel;
		public bool gearOwned;
	}
}
