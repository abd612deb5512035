/*
 * Response holding the full PDInventorySlot array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class ArrangeInventoryResponseBody : Body
	{
		public PDInventorySlot[] inventorySlots;
	}
}
