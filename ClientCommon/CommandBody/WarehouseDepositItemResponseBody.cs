/*
 * Returns only the warehouse slots that changed.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class WarehouseDepositItemResponseBody : Body
	{
		public PDWarehouseSlot[] changedWarehouseSlots;
	}
}
