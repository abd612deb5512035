/*
 * Empty Body subclass; the confirm cancel reply declares no fields.
 */
namespace ClientCommon.CommandBody
{
	public class TradeConfirmCancelResponseBody : Body
	{
	}
}
