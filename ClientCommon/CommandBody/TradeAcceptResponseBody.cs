/*
 * Empty Body subclass; the trade accept reply declares no fields.
 */
namespace ClientCommon.CommandBody
{
	public class TradeAcceptResponseBody : Body
	{
	}
}
