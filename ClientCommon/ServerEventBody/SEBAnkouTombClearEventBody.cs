/*
 * Ankou tomb clear event body: hero data, changed inventory slots, points, int gold and long exp
 * rewards, and one random reward item id with its count.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBAnkouTombClearEventBody : Body
	{
		public PDAccountHero accountHero;
		public PDInventorySlot[] changedInventorySlots;
		public int point;
		public int rewardOwnGold;
		public long rewardExp;
		public int randomRewardItemId;
		public int randomRewardItemCount;
	}
}
