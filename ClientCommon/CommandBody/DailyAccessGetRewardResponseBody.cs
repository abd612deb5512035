/*
 * Body payload listing int reward numbers alongside changed inventory slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class DailyAccessGetRewardResponseBody : Body
	{
		public int[] rewardNos;
		public PDInventorySlot[] changedInventorySlots;
	}
}
