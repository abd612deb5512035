/*
 * Carries one int, gearSlotId, as the request's only field.
 */
namespace ClientCommon.CommandBody
{
	public class UnequipGearCommandBody : Body
	{
		public int gearSlotId;
	}
}
