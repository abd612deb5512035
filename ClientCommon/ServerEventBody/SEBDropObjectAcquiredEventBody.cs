/*
 * Drop pickup result: gear, one changed inventory slot, gold as a long and own gold as an int.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBDropObjectAcquiredEventBody : Body
	{
		public PDAccountHeroGearEx gear;
		public PDInventorySlot changedInventorySlot;
		public long gold;
		public int ownGold;
	}
}
