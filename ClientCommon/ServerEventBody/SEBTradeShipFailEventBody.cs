/*
 * Body subclass with a hero record, point, an int rewardOwnGold and a long rewardExp, a subset of
 * the trade ship clear body.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBTradeShipFailEventBody : Body
	{
		public PDAccountHero accountHero;
		public int point;
		public int rewardOwnGold;
		public long rewardExp;
	}
}
