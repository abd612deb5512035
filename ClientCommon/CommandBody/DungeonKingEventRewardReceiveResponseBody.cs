/*
 * Body payload holding one changed inventory slot rather than an array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class DungeonKingEventRewardReceiveResponseBody : Body
	{
		public PDInventorySlot changedInventorySlot;
	}
}
