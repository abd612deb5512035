/*
 * Holds totals for own gold and magic powder plus the changed inventory slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class HeroLevelGetRewardResponseBody : Body
	{
		public int totalOwnGold;
		public long totalMagicPowder;
		public PDInventorySlot[] changedInventorySlots;
	}
}
