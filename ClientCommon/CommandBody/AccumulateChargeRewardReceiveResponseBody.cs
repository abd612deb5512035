/*
 * Response holding only the changed PDInventorySlot array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class AccumulateChargeRewardReceiveResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
	}
}
