/*
 * Command body carrying one int, productId.
 */
namespace ClientCommon.CommandBody
{
	public class BuyLimitedProductCommandBody : Body
	{
		public int productId;
	}
}
