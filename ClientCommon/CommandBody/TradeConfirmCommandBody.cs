/*
 * No fields; confirming a trade carries no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TradeConfirmCommandBody : Body
	{
	}
}
