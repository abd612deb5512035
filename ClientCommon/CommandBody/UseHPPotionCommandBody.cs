/*
 * Unlike its neighbours, takes only useItemInventorySlotNo and no count.
 */
namespace ClientCommon.CommandBody
{
	public class UseHPPotionCommandBody : Body
	{
		public int useItemInventorySlotNo;
	}
}
