/*
 * Declares no fields; abandoning the trade ship takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TradeShipAbandonCommandBody : Body
	{
	}
}
