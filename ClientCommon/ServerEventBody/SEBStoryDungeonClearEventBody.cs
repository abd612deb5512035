using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBStoryDungeonClearEventBody : Body
	{
		public PDPickEntry[] pickEntries;
		public double playTime;
		public long rewardExp;
		public int rewardOwnGold;
		public int clearGradeId;
		public PDAccountHero accountHero;
	}
}
