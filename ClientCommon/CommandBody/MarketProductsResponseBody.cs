/*
 * Holds an array of PDMarketProductItem values, the plural form of the single product body.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class MarketProductsResponseBody : Body
	{
		public PDMarketProductItem[] marketProductItems;
	}
}
