/*
 * Body payload with gold as a long, ownGold as an int, changed slots, gearOwned and a float value.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GearRuneEnchantResponseBody : Body
	{
		public long gold;
		public int ownGold;
		public PDInventorySlot[] changedInventorySlots;
		public bool gearOwned;
		public float value;
	}
}
