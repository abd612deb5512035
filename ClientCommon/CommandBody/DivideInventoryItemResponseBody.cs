/*
 * Body payload carrying a single int field named newInventorySlotNo.
 */
namespace ClientCommon.CommandBody
{
	public class DivideInventoryItemResponseBody : Body
	{
		public int newInventorySlotNo;
	}
}
