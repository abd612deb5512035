/*
 * Response holding only a PDWarehouseSlot array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class ArrangeWarehouseResponseBody : Body
	{
		public PDWarehouseSlot[] warehouseSlots;
	}
}
