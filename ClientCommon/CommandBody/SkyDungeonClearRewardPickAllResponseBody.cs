/*
 * Returns the changed inventory slots, a dia value and the reward gears as arrays.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SkyDungeonClearRewardPickAllResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public int dia;
		public PDAccountHeroGearEx[] rewardGears;
	}
}
