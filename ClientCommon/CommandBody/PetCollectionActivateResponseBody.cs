/*
 * Returns the inventory slots changed by activation as a PDInventorySlot array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PetCollectionActivateResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
	}
}
