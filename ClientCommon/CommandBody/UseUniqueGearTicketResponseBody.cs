/*
 * Returns a gear array and the changed inventory slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class UseUniqueGearTicketResponseBody : Body
	{
		public PDAccountHeroGearEx[] gears;
		public PDInventorySlot[] changedInventorySlots;
	}
}
