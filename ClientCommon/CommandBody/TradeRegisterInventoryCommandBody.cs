/*
 * Names the inventory slot number to register in the trade.
 */
namespace ClientCommon.CommandBody
{
	public class TradeRegisterInventoryCommandBody : Body
	{
		public int slotNo;
	}
}
