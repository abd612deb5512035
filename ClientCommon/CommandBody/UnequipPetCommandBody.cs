/*
 * Carries one int, placedPetSlotId, as the request's only field.
 */
namespace ClientCommon.CommandBody
{
	public class UnequipPetCommandBody : Body
	{
		public int placedPetSlotId;
	}
}
