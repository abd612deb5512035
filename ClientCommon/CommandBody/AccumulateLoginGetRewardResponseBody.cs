/*
 * Response holding a 64-bit totalMagicPowder, the changed inventory slots and a
 * PDAccountHeroGearEx array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class AccumulateLoginGetRewardResponseBody : Body
	{
		public long totalMagicPowder;
		public PDInventorySlot[] changedInventorySlots;
		public PDAccountHeroGearEx[] accountHeroGears;
	}
}
