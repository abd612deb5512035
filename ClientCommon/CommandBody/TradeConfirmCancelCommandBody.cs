/*
 * Declares no fields; cancelling a trade confirmation takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TradeConfirmCancelCommandBody : Body
	{
	}
}
