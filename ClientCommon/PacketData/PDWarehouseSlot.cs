namespace ClientCommon.PacketData
{
	public class PDWarehouseSlot
	{
		public int warehouseItemType;
		public int eq_accountHeroGearId;
		public int slotNo;
		public int cm_itemId;
		public bool cm_owned;
		public int cm_count;
	}
}
