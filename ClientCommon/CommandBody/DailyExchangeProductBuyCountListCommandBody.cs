/*
 * Empty Body subclass, so only the type identifies the request.
 */
namespace ClientCommon.CommandBody
{
	public class DailyExchangeProductBuyCountListCommandBody : Body
	{
	}
}
