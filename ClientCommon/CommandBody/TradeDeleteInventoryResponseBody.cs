/*
 * Returns the inventory slot number linked to the removed trade entry.
 */
namespace ClientCommon.CommandBody
{
	public class TradeDeleteInventoryResponseBody : Body
	{
		public int inventorySlotNo;
	}
}
