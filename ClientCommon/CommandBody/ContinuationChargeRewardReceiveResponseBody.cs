/*
 * Body payload whose only content is the changed inventory slots array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class ContinuationChargeRewardReceiveResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
	}
}
