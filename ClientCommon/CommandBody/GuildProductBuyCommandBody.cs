/*
 * Carries one int, productId, naming the product the request refers to.
 */
namespace ClientCommon.CommandBody
{
	public class GuildProductBuyCommandBody : Body
	{
		public int productId;
	}
}
