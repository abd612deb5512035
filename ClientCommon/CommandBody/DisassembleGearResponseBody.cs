/*
 * Body payload with an int resultMagicPowder, an array of result items and changed inventory
 * slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class DisassembleGearResponseBody : Body
	{
		public int resultMagicPowder;
		public PDGearDisassembleResultItem[] resultItems;
		public PDInventorySlot[] changedInventorySlots;
	}
}
