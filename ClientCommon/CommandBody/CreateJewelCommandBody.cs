/*
 * Body payload with an int createItemId and a bool ownFirstUse.
 */
namespace ClientCommon.CommandBody
{
	public class CreateJewelCommandBody : Body
	{
		public int createItemId;
		public bool ownFirstUse;
	}
}
