/*
 * Body subclass with an int type, a PDAccountHeroGearEx, a trade slot number, an item id and a
 * count.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBTradeRegisterInventoryEventBody : Body
	{
		public int type;
		public PDAccountHeroGearEx accountHeroGear;
		public int tradeSlotNo;
		public int itemId;
		public int count;
	}
}
