/*
 * Holds only the changedInventorySlots array of PDInventorySlot values.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class LevelUpMasterEventEntryRewardReceiveResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
	}
}
