/*
 * No fields; exiting a secret chamber carries no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class SecretChamberExitCommandBody : Body
	{
	}
}
