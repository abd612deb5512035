using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class TradeShipEnterResponseBody : Body
	{
		public DateTime date;
		public PDAccountHero myAccountHero;
		public PDAccountHero[] accountHeroes;
		public PDMonsterInstance[] monsters;
	}
}
