/*
 * Declares no fields; the secret chamber list takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class SecretChamberListCommandBody : Body
	{
	}
}
