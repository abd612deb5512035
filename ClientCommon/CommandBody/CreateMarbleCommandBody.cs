/*
 * Body payload carrying a single bool field named ownFirstUse.
 */
namespace ClientCommon.CommandBody
{
	public class CreateMarbleCommandBody : Body
	{
		public bool ownFirstUse;
	}
}
