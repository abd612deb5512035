/*
 * Exp dungeon clear event body: pick entries, double play time, long reward exp, clear grade id
 * and hero data.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBExpDungeonClearEventBody : Body
	{
		public PDPickEntry[] pickEntries;
		public double playTime;
		public long rewardExp;
		public int clearGradeId;
		public PDAccountHero accountHero;
	}
}
