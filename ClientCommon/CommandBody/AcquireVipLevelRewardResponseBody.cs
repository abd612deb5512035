/*
 * Response holding starEssence, a 64-bit magicPowder, the changed inventory slots and changed
 * PDAccountHeroPetEx entries.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class AcquireVipLevelRewardResponseBody : Body
	{
		public int starEssence;
		public long magicPowder;
		public PDInventorySlot[] changedInventorySlots;
		public PDAccountHeroPetEx[] changedPetInventorySlots;
	}
}
