/*
 * Returns gold as long, ownGold as int, and the changed slots and attributes.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class UltimateGearEnchantResponseBody : Body
	{
		public long gold;
		public int ownGold;
		public PDInventorySlot[] changedInventorySlots;
		public PDAccountHeroGearAttribute[] changedAttributes;
	}
}
