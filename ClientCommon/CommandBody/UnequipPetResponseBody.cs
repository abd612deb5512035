/*
 * Returns one int, placedPetInventorySlotNo, as the response's only field.
 */
namespace ClientCommon.CommandBody
{
	public class UnequipPetResponseBody : Body
	{
		public int placedPetInventorySlotNo;
	}
}
