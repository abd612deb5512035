/*
 * Body payload with vipLevel, vipPoint and totalOwnGold as ints, totalMagicPowder as a long, and
 * changed slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class DailyActiveGetRewardResponseBody : Body
	{
		public int vipLevel;
		public int vipPoint;
		public int totalOwnGold;
		public long totalMagicPowder;
		public PDInventorySlot[] changedInventorySlots;
	}
}
