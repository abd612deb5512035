/*
 * Carries only the inventory slot number of the ticket to use.
 */
namespace ClientCommon.CommandBody
{
	public class UseExchangeTicketCommandBody : Body
	{
		public int slotNo;
	}
}
