/*
 * Holds a DateTime date alongside PDMagicPowderExchangeProductBuyCount entries for per-product buy
 * counts.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class MagicPowderExchangeProductBuyCountListResponseBody : Body
	{
		public DateTime date;
		public PDMagicPowderExchangeProductBuyCount[] magicPowderExchangeProductBuyCounts;
	}
}
