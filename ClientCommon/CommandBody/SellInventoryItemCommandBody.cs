/*
 * Carries the inventory slot number to sell from and the sell count.
 */
namespace ClientCommon.CommandBody
{
	public class SellInventoryItemCommandBody : Body
	{
		public int targetItemSlotNo;
		public int sellCount;
	}
}
