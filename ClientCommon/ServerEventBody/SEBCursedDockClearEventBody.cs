/*
 * Cursed dock clear event body: date, hero data, pick entries, double play time, long exp and int
 * gold rewards, and a clear grade id.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBCursedDockClearEventBody : Body
	{
		public DateTime date;
		public PDAccountHero accountHero;
		public PDPickEntry[] pickEntries;
		public double playTime;
		public long rewardExp;
		public int rewardOwnGold;
		public int clearGradeId;
	}
}
