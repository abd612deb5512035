/*
 * Holds one array of PDMarketProductLogItem values in marketProductLogItems.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class MarketProductLogsResponseBody : Body
	{
		public PDMarketProductLogItem[] marketProductLogItems;
	}
}
