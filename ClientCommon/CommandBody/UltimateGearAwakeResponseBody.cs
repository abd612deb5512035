/*
 * Returns changed inventory slots, gold as long but ownGold as int, the new awakening level and
 * two flags.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class UltimateGearAwakeResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public long gold;
		public int ownGold;
		public int gearUltimateAwakeningLevel;
		public bool gearOwned;
		public bool success;
	}
}
