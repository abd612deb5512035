/*
 * Returns the costume id and its level, both as int.
 */
namespace ClientCommon.CommandBody
{
	public class UseCostumeTicketResponseBody : Body
	{
		public int costumeId;
		public int costumeLevel;
	}
}
