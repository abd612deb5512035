using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBAnkouTombFailEventBody : Body
	{
		public int point;
		public int rewardOwnGold;
		public long rewardExp;
		public PDAccountHero accountHero;
	}
}
