/*
 * Empty Body subclass; the type alone identifies the request, with no fields.
 */
namespace ClientCommon.CommandBody
{
	public class TradeShipExitCommandBody : Body
	{
	}
}
