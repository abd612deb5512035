/*
 * Returns gear and pet arrays plus the changed inventory slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class UseExchangeTicketResponseBody : Body
	{
		public PDAccountHeroGearEx[] gears;
		public PDInventorySlot[] changedInventorySlots;
		public PDAccountHeroPetEx[] pets;
	}
}
