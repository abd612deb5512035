/*
 * Returns ownGold as int, unOwnGold as long, changed slots and the updated gear.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class UltimateGearGemEnchantResponseBody : Body
	{
		public int ownGold;
		public long unOwnGold;
		public PDInventorySlot[] changedInventorySlots;
		public PDAccountHeroGearEx accountHeroGear;
	}
}
