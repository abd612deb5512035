/*
 * Carries the int id of the pet slot to extend.
 */
namespace ClientCommon.CommandBody
{
	public class PetSlotExtendCommandBody : Body
	{
		public int slotId;
	}
}
