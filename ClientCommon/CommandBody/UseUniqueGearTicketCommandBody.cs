/*
 * Carries only the inventory slot number of the ticket to use.
 */
namespace ClientCommon.CommandBody
{
	public class UseUniqueGearTicketCommandBody : Body
	{
		public int slotNo;
	}
}
