/*
 * Declares no fields; starting a secret chamber takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class SecretChamberStartCommandBody : Body
	{
	}
}
