/*
 * Body payload returning only the array of changed inventory slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class CostumeTicketDisassembleResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
	}
}
