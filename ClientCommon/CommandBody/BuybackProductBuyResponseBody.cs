/*
 * Response holding dia, a 64-bit magicPowder, ownGold, ownDia, an int gold, the changed slots and
 * a PDAccountHeroGearEx.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class BuybackProductBuyResponseBody : Body
	{
		public int dia;
		public long magicPowder;
		public int ownGold;
		public int ownDia;
		public int gold;
		public PDInventorySlot[] changedInventorySlots;
		public PDAccountHeroGearEx accountHeroGear;
	}
}
