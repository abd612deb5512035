/*
 * Body payload with changed slots, gold as a long, ownGold as an int, and a success flag.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class CreateMarbleResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public long gold;
		public int ownGold;
		public bool success;
	}
}
