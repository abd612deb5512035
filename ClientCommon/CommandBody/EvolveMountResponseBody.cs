/*
 * Body payload with changed slots, tier and level as ints, tierExp and levelExp as longs, and
 * isJackpot.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class EvolveMountResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public int tier;
		public long tierExp;
		public int level;
		public long levelExp;
		public bool isJackpot;
	}
}
