/*
 * Returns the sweep results: the updated hero, acquired gears, changed inventory slots, a mail
 * flag and a date.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class StoryDungeonSweepResponseBody : Body
	{
		public PDAccountHero accountHero;
		public PDAccountHeroGearEx[] acquiredGears;
		public PDInventorySlot[] changedInventorySlots;
		/// <summary>
		/// mailSended is a separate bool, so the response can flag mail apart from the slot and
		/// gear arrays.
		/// </summary>
		public bool mailSended;
		public DateTime date;
	}
}
