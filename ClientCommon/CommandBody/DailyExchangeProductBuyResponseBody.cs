/*
 * Body payload with an account hero, an int dia and a DateTime date.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class DailyExchangeProductBuyResponseBody : Body
	{
		public PDAccountHero accountHero;
		public int dia;
		public DateTime date;
	}
}
