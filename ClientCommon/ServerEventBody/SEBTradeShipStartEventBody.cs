/*
 * Empty Body subclass with no fields, so only its type carries meaning.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBTradeShipStartEventBody : Body
	{
	}
}
