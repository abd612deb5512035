/*
 * Names the pick warehouse slot by number and how many to withdraw.
 */
namespace ClientCommon.CommandBody
{
	public class PickWarehouseWithdrawItemCommandBody : Body
	{
		public int withdrawPickWarehouseSlotNo;
		public int withdrawCount;
	}
}
