/*
 * Carries the caller's own hero, the other heroes, the monsters and a DateTime.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class TradeShipEnterResponseBody : Body
	{
		public PDAccountHero myAccountHero;
		public PDAccountHero[] accountHeroes;
		public PDMonsterInstance[] monsters;
		public DateTime date;
	}
}
