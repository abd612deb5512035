/*
 * Carries the int id of the pick point exchange product to buy.
 */
namespace ClientCommon.CommandBody
{
	public class PickPointExchangeProductBuyCommandBody : Body
	{
		public int productId;
	}
}
