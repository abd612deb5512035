/*
 * Body payload naming an inventory slotNo together with an int count.
 */
namespace ClientCommon.CommandBody
{
	public class CostumeTicketDisassembleCommandBody : Body
	{
		public int slotNo;
		public int count;
	}
}
