/*
 * Returns the trade slot number assigned to the registered item.
 */
namespace ClientCommon.CommandBody
{
	public class TradeRegisterInventoryResponseBody : Body
	{
		public int tradeSlotNo;
	}
}
