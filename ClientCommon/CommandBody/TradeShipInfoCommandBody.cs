/*
 * Empty Body subclass; sending it needs no fields beyond its own type.
 */
namespace ClientCommon.CommandBody
{
	public class TradeShipInfoCommandBody : Body
	{
	}
}
