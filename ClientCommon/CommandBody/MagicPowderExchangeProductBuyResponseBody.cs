/*
 * Holds the long magicPowder total, changed inventory slots, one PDAccountHeroGearEx value and a
 * DateTime.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class MagicPowderExchangeProductBuyResponseBody : Body
	{
		public long magicPowder;
		public PDInventorySlot[] changedInventorySlots;
		public PDAccountHeroGearEx accountHeroGear;
		public DateTime date;
	}
}
