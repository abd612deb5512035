/*
 * No fields, so rejecting a trade takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TradeRejectCommandBody : Body
	{
	}
}
