/*
 * Declares no fields; abandoning a secret chamber takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class SecretChamberAbandonCommandBody : Body
	{
	}
}
