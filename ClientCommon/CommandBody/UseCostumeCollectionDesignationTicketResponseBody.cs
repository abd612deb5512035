/*
 * Returns one int, costumeCollectionId, as the only field.
 */
namespace ClientCommon.CommandBody
{
	public class UseCostumeCollectionDesignationTicketResponseBody : Body
	{
		public int costumeCollectionId;
	}
}
