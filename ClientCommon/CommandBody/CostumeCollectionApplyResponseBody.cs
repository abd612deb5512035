/*
 * Body payload returning only the array of changed inventory slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class CostumeCollectionApplyResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
	}
}
