/*
 * Holds slotNo, inventoryType and three cm_ fields as public data with no behavior.
 */
namespace WebCommon
{
	public class WPDInventory
	{
		public int slotNo;
		public int inventoryType;
		public int cm_ItemId;
		public bool cm_Owned;
		public int cm_Count;
	}
}
