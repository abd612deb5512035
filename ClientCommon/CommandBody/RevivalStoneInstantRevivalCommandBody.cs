/*
 * Declares no fields; instant revival by stone takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class RevivalStoneInstantRevivalCommandBody : Body
	{
	}
}
