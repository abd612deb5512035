using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBTradeShipFailEventBody : Body
	{
		public int point;
		public int rewardOwnGold;
		public long rewardExp;
		public PDAccountHero accountHero;
	}
}
