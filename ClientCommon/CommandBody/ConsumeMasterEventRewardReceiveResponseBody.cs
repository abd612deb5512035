/*
 * Body payload returning only an array of changed inventory slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class ConsumeMasterEventRewardReceiveResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
	}
}
