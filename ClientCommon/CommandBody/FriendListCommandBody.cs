/*
 * Empty Body subclass that declares no fields of its own.
 */
namespace ClientCommon.CommandBody
{
	public class FriendListCommandBody : Body
	{
	}
}
