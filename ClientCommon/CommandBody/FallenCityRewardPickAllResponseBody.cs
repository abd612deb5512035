/*
 * Body payload with changed inventory slots, an int dia, and an array of reward gears.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FallenCityRewardPickAllResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public int dia;
		public PDAccountHeroGearEx[] rewardGears;
	}
}
