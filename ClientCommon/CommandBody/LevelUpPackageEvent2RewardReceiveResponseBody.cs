/*
 * Holds dia and ownDia as separate ints plus changed inventory slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class LevelUpPackageEvent2RewardReceiveResponseBody : Body
	{
		public int dia;
		public int ownDia;
		public PDInventorySlot[] changedInventorySlots;
	}
}
