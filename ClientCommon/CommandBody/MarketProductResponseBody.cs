/*
 * Holds one PDMarketProductItem value in marketProductItem.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class MarketProductResponseBody : Body
	{
		public PDMarketProductItem marketProductItem;
	}
}
