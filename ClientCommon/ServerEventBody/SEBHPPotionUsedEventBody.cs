/*
 * HP potion use result: hp, restored HP and the changed inventory slot.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBHPPotionUsedEventBody : Body
	{
		public int hp;
		public int restoredHP;
		public PDInventorySlot changedInventorySlot;
	}
}
