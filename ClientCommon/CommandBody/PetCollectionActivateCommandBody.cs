/*
 * Carries the int id of the pet collection to activate.
 */
namespace ClientCommon.CommandBody
{
	public class PetCollectionActivateCommandBody : Body
	{
		public int petCollectionId;
	}
}
