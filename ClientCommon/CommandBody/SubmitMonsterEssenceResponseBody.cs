/*
 * Returns the changed inventory slots and the submitted monster essences as arrays.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SubmitMonsterEssenceResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public PDSubmittedMonsterEssence[] submittedMonsterEssences;
	}
}
