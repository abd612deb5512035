/*
 * Returns unOwnDia as int alongside changed inventory slots and changed gear attributes.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class UltimateGearEnchantByDiaResponseBody : Body
	{
		public int unOwnDia;
		public PDInventorySlot[] changedInventorySlots;
		public PDAccountHeroGearAttribute[] changedAttributes;
	}
}
