/*
 * Empty Body subclass; the trade reject reply declares no fields.
 */
namespace ClientCommon.CommandBody
{
	public class TradeRejectResponseBody : Body
	{
	}
}
