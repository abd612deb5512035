/*
 * Body payload carrying a single int field named portalId.
 */
namespace ClientCommon.CommandBody
{
	public class EnterPortalCommandBody : Body
	{
		public int portalId;
	}
}
