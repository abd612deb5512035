/*
 * Body payload carrying a single int field named productId.
 */
namespace ClientCommon.CommandBody
{
	public class DailyExchangeProductBuyCommandBody : Body
	{
		public int productId;
	}
}
