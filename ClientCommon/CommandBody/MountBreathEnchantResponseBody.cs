/*
 * Holds breathId, level, tier, and changed PDInventorySlot entries.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class MountBreathEnchantResponseBody : Body
	{
		public int breathId;
		public int level;
		public int tier;
		public PDInventorySlot[] changedInventorySlots;
	}
}
