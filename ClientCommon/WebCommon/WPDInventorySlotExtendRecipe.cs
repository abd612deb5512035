/*
 * Holds slotNo, unOwnDia and requiredTime as public ints, with no behavior.
 */
namespace WebCommon
{
	public class WPDInventorySlotExtendRecipe
	{
		public int slotNo;
		public int unOwnDia;
		public int requiredTime;
	}
}
