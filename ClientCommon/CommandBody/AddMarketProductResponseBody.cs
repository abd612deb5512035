/*
 * Response holding the changed inventory slots and a 64-bit gold amount.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class AddMarketProductResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public long gold;
	}
}
