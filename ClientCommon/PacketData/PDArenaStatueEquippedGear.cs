/*
 * Statue gear entry: gear id, slot id and enchant level.
 */
namespace ClientCommon.PacketData
{
	public class PDArenaStatueEquippedGear
	{
		public int gearId;
		public int slotId;
		public int enchantLevel;
	}
}
