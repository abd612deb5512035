/*
 * Returns one int, inventorySlotNo, as the response's only field.
 */
namespace ClientCommon.CommandBody
{
	public class UnequipGearResponseBody : Body
	{
		public int inventorySlotNo;
	}
}
