/*
 * Returns only the inventory slots that changed.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class WarehouseWithdrawItemResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
	}
}
