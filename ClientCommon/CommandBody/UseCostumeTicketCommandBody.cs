/*
 * Carries only the inventory slot number of the ticket to use.
 */
namespace ClientCommon.CommandBody
{
	public class UseCostumeTicketCommandBody : Body
	{
		public int slotNo;
	}
}
