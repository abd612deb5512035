/*
 * Takes an amount as long and an isOwnGold flag, like the deposit.
 */
namespace ClientCommon.CommandBody
{
	public class WarehouseWithdrawGoldCommandBody : Body
	{
		public long count;
		public bool isOwnGold;
	}
}
