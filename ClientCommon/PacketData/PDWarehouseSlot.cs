/*
 * Warehouse slot: item type, slot number, an eq_ account hero gear Guid, and cm_ item id, owned
 * flag and count.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDWarehouseSlot
	{
		public int warehouseItemType;
		public Guid eq_accountHeroGearId;
		public int slotNo;
		public int cm_itemId;
		public bool cm_owned;
		public int cm_count;
	}
}
