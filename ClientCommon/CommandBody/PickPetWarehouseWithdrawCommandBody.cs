/*
 * Names, by slot number, the pick warehouse slot to withdraw a pet from.
 */
namespace ClientCommon.CommandBody
{
	public class PickPetWarehouseWithdrawCommandBody : Body
	{
		public int withdrawPickWarehouseSlotNo;
	}
}
