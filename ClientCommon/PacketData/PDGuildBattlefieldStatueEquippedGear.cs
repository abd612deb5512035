/*
 * Statue gear entry: gear id, slot id and enchant level.
 */
namespace ClientCommon.PacketData
{
	public class PDGuildBattlefieldStatueEquippedGear
	{
		public int gearId;
		public int slotId;
		public int enchantLevel;
	}
}
