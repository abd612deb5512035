namespace WebCommon
{
	/// <summary>
	/// Mirrors the fields of WPDInventory, with slotType in place of inventoryType.
	/// </summary>
	public class WPDPickProductWarehouseSlotItem
	{
		public int slotNo;
		public int slotType;
		public int cm_ItemId;
		public bool cm_Owned;
		public int cm_Count;
	}
}
