/*
 * Returns dia and the array of pick warehouse slots that were added.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PickTenCostumeResponseBody : Body
	{
		public int dia;
		public PDPickWarehouseSlot[] addedPickWarehouseSlots;
	}
}
