/*
 * Carries one int, productId, naming the product the request refers to.
 */
namespace ClientCommon.CommandBody
{
	public class MagicPowderExchangeProductBuyCommandBody : Body
	{
		public int productId;
	}
}
