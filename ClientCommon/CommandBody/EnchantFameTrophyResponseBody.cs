/*
 * Body payload of five ints plus a DateTime date and a PDInventorySlot array, whose field is named
 * changedInventorySlot in the singular.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class EnchantFameTrophyResponseBody : Body
	{
		public int dia;
		public int enchantCount;
		public int trophyId;
		public int switchId;
		public int entryId;
		public DateTime date;
		public PDInventorySlot[] changedInventorySlot;
	}
}
