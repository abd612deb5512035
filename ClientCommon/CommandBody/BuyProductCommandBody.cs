/*
 * Command body holding two ints, productId and count.
 */
namespace ClientCommon.CommandBody
{
	public class BuyProductCommandBody : Body
	{
		public int productId;
		public int count;
	}
}
