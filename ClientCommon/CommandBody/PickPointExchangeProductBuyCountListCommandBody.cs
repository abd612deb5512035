/*
 * No fields; requesting the buy count list needs no arguments here.
 */
namespace ClientCommon.CommandBody
{
	public class PickPointExchangeProductBuyCountListCommandBody : Body
	{
	}
}
