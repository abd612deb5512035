/*
 * Names the trade slot number to remove from the trade.
 */
namespace ClientCommon.CommandBody
{
	public class TradeDeleteInventoryCommandBody : Body
	{
		public int tradeSlotNo;
	}
}
