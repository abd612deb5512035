/*
 * Holds enchantId and entryId, gold and ownGold, and changed inventory slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class MountAdditionalEnchantResponseBody : Body
	{
		public int enchantId;
		public int entryId;
		public long gold;
		public int ownGold;
		public PDInventorySlot[] changedInventorySlots;
	}
}
