/*
 * Carries the int id of the portal to enter.
 */
namespace ClientCommon.CommandBody
{
	public class SecretChamberPortalEnterCommandBody : Body
	{
		public int portalId;
	}
}
