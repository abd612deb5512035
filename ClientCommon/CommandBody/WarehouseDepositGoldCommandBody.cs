/*
 * Takes an amount as long and an isOwnGold flag.
 */
namespace ClientCommon.CommandBody
{
	public class WarehouseDepositGoldCommandBody : Body
	{
		public long count;
		public bool isOwnGold;
	}
}
