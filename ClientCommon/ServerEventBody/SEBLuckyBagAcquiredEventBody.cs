/*
 * Body subclass with an isMail flag and a PDInventorySlot array of changed inventory slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBLuckyBagAcquiredEventBody : Body
	{
		public bool isMail;
		public PDInventorySlot[] changedInventorySlots;
	}
}
