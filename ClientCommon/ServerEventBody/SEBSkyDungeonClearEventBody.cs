/*
 * Body subclass with clear results: changed inventory slots, a mailSended flag, a hero record,
 * gold, pick entries, a double playTime, a rune piece reward, long exp and clearGrade.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBSkyDungeonClearEventBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public bool mailSended;
		public PDAccountHero accountHero;
		public int rewardOwnGold;
		public PDPickEntry[] pickEntries;
		public double playTime;
		public PDItemReward rewardRunePiece;
		public long rewardExp;
		public int clearGrade;
	}
}
