/*
 * No fields; accepting a trade takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TradeAcceptCommandBody : Body
	{
	}
}
