/*
 * Warehouse slot contents: slot number and type, plus the cm_ item id, owned flag and count.
 */
namespace WebCommon
{
	public class WPDWarehouseSlotItem
	{
		public int slotNo;
		public int slotType;
		public int cm_ItemId;
		public bool cm_Owned;
		public int cm_Count;
	}
}
