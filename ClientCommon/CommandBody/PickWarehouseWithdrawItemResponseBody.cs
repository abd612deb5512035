/*
 * Returns the inventory slots changed by the withdrawal as a PDInventorySlot array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PickWarehouseWithdrawItemResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
	}
}
