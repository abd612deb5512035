using System;

namespace ClientCommon.PacketData
{
	public class PDInventorySlot
	{
		public int inventoryItemType;
		public int slotNo;
		public int cm_itemId;
		public bool cm_owned;
		public int cm_count;
		public Guid eq_accountHeroGearId;
	}
}
