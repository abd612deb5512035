/*
 * Returns only the inventory slots changed by the extraction.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class UltimateGemExtractResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
	}
}
