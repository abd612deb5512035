/*
 * Takes the count to deposit and the source inventory slot number.
 */
namespace ClientCommon.CommandBody
{
	public class WarehouseDepositItemCommandBody : Body
	{
		public int depositCount;
		public int depositInventorySlotNo;
	}
}
