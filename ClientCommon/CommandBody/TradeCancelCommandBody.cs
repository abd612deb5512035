/*
 * No fields, so cancelling a trade takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TradeCancelCommandBody : Body
	{
	}
}
