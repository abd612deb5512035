/*
 * Returns one int, the floor reached through the portal.
 */
namespace ClientCommon.CommandBody
{
	public class SecretChamberPortalEnterResponseBody : Body
	{
		public int floor;
	}
}
