/*
 * Empty Body subclass; the reply has no fields beyond its type.
 */
namespace ClientCommon.CommandBody
{
	public class UserWithdrawResponseBody : Body
	{
	}
}
