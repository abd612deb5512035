/*
 * Body payload with changed inventory slots and a resulting int level.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class CostumeEnchantResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public int level;
	}
}
