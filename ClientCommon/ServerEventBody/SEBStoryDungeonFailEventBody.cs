using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBStoryDungeonFailEventBody : Body
	{
		public int rewardExp;
		public int rewardOwnGold;
		public PDAccountHero accountHero;
	}
}
