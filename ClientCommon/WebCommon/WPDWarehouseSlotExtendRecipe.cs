/*
 * Warehouse slot extension cost per slotNo: unOwnDia and requiredTime.
 */
namespace WebCommon
{
	public class WPDWarehouseSlotExtendRecipe
	{
		public int slotNo;
		public int unOwnDia;
		public int requiredTime;
	}
}
