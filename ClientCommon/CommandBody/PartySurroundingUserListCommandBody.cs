/*
 * Declares no fields; the surrounding-user list command carries no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class PartySurroundingUserListCommandBody : Body
	{
	}
}
