/*
 * Returns gold as long, while ownGold and both warehouse totals are int.
 */
namespace ClientCommon.CommandBody
{
	public class WarehouseDepositGoldResponseBody : Body
	{
		public long gold;
		public int ownGold;
		public int warehouseGold;
		public int warehouseOwnGold;
	}
}
