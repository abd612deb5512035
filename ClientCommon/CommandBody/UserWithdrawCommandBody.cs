/*
 * Empty Body subclass; the request has no fields beyond its type.
 */
namespace ClientCommon.CommandBody
{
	public class UserWithdrawCommandBody : Body
	{
	}
}
