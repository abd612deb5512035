/*
 * Returns changed slots, gold as long, ownGold as int and the updated gear.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class UltimateGearNormalEnchantResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public long gold;
		public int ownGold;
		public PDAccountHeroGearEx accountHeroGear;
	}
}
