/*
 * Response holding only a PDPickWarehouseSlot array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class ArrangePickWarehouseResponseBody : Body
	{
		public PDPickWarehouseSlot[] pickWarehouseSlots;
	}
}
