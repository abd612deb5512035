/*
 * Response holding ownGold, starEssense and the changed PDInventorySlot array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class AbyssTowerSweepResponseBody : Body
	{
		public int ownGold;
		public int starEssense;
		public PDInventorySlot[] changedInventorySlots;
	}
}
