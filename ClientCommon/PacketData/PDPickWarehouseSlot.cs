/*
 * Pick warehouse slot: item type, slot number, cm_ item id, owned flag and count, and an eq_
 * account hero gear Guid.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDPickWarehouseSlot
	{
		public int pickWarehouseItemType;
		public int cm_itemId;
		public bool cm_owned;
		public int cm_count;
		public int slotNo;
		public Guid eq_accountHeroGearId;
	}
}
