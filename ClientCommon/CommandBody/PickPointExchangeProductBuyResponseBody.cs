/*
 * Returns the results of a pick point exchange purchase: remaining pick points, changed inventory
 * slots, a gear entry and a date.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PickPointExchangeProductBuyResponseBody : Body
	{
		public int pickPoint;
		public PDInventorySlot[] changedInventorySlots;
		/// <summary>
		/// Gear and inventory slots are separate fields, so one response can report either kind of
		/// result.
		/// </summary>
		public PDAccountHeroGearEx accountHeroGear;
		public DateTime date;
	}
}
