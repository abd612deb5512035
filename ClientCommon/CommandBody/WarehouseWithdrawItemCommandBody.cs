/*
 * Takes the count to withdraw and the source warehouse slot number.
 */
namespace ClientCommon.CommandBody
{
	public class WarehouseWithdrawItemCommandBody : Body
	{
		public int withdrawCount;
		public int withdrawWarehouseSlotNo;
	}
}
