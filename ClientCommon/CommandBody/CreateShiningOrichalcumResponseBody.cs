/*
 * Body payload with changed slots, gold as a long, and ownGold as an int.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class CreateShiningOrichalcumResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public long gold;
		public int ownGold;
	}
}
