namespace ClientCommon.PacketData
{
	public class PDPickWarehouseSlot
	{
		public int pickWarehouseItemType;
		public int cm_itemId;
		public bool cm_owned;
		public int cm_count;
		public int slotNo;
		public int eq_accountHeroGearId;
	}
}
