/*
 * Empty Body subclass; the trade confirm reply declares no fields.
 */
namespace ClientCommon.CommandBody
{
	public class TradeConfirmResponseBody : Body
	{
	}
}
