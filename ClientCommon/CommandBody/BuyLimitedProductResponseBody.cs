/*
 * Response holding dia, ownDia, a 64-bit gold, ownGold, a 64-bit magicPowder, sellCount and the
 * changed inventory slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class BuyLimitedProductResponseBody : Body
	{
		public int dia;
		public int ownDia;
		public long gold;
		public int ownGold;
		public long magicPowder;
		public int sellCount;
		public PDInventorySlot[] changedInventorySlots;
	}
}
