/*
 * Body payload with changed inventory slots and a costumeCollectionId int.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class CostumeCollectionShuffleResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public int costumeCollectionId;
	}
}
