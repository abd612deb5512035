/*
 * Body subclass with a long gold amount, a PDAccountHeroGearEx array and a changed inventory slot
 * array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBTradeCompleteEventBody : Body
	{
		public long gold;
		public PDAccountHeroGearEx[] gears;
		public PDInventorySlot[] changeInventorySlots;
	}
}
