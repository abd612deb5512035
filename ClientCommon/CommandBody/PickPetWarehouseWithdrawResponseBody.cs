/*
 * Returns one int, the pet inventory slot number after the withdrawal.
 */
namespace ClientCommon.CommandBody
{
	public class PickPetWarehouseWithdrawResponseBody : Body
	{
		public int petInventorySlotsNo;
	}
}
