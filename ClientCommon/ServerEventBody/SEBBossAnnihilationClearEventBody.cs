/*
 * Boss annihilation clear event body: changed inventory slots, reward gear, fame point and gold
 * rewards, rank and an array of PDReward.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBBossAnnihilationClearEventBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public PDAccountHeroGearEx rewardGear;
		public int rewardFamePoint;
		public int rewardOwnGold;
		public int rank;
		public PDReward[] rewards;
	}
}
