/*
 * Returns gold and ownGold, the changed slots and a success flag.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class UltimateGemCreateResponseBody : Body
	{
		public long gold;
		public int ownGold;
		public PDInventorySlot[] changedInventorySlots;
		public bool success;
	}
}
