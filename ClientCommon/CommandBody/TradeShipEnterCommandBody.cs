/*
 * No fields, so entering the trade ship carries no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TradeShipEnterCommandBody : Body
	{
	}
}
