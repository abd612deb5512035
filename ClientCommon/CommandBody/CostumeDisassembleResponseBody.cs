/*
 * Body payload returning just the changed inventory slots array, nothing more.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class CostumeDisassembleResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
	}
}
