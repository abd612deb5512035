/*
 * Carries the new name string and the inventory slot number used.
 */
namespace ClientCommon.CommandBody
{
	public class UseExchangeNameTicketCommandBody : Body
	{
		public string changeName;
		public int slotNo;
	}
}
