/*
 * Response holding the changed slots, a PDAccountHeroGearEx, a PDAccountHeroPetEx and a 64-bit
 * gold.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class CancelMarketProductResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public PDAccountHeroGearEx accountHeroGear;
		public PDAccountHeroPetEx accountHeroPet;
		public long gold;
	}
}
