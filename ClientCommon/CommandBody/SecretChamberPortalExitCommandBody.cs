/*
 * No fields, so the portal exit command takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class SecretChamberPortalExitCommandBody : Body
	{
	}
}
