/*
 * Body payload naming an inventorySlotNo and an int divideCount for it.
 */
namespace ClientCommon.CommandBody
{
	public class DivideInventoryItemCommandBody : Body
	{
		public int inventorySlotNo;
		public int divideCount;
	}
}
