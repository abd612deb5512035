/*
 * Body payload with changed slots, an int level, a long levelExp and an isJackpot flag.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class EnchantMountResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public int level;
		public long levelExp;
		public bool isJackpot;
	}
}
