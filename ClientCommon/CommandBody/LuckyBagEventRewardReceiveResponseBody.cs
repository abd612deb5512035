/*
 * Holds a buff id, its float remaining time in fullMonnBuffRemainingTime, and changed inventory
 * slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class LuckyBagEventRewardReceiveResponseBody : Body
	{
		public int fullMoonBuffId;
		public float fullMonnBuffRemainingTime;
		public PDInventorySlot[] changedInventorySlots;
	}
}
