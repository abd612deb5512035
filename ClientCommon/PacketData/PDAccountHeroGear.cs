/*
 * Compact equipped gear record: slot id, gear id and enchant level.
 */
namespace ClientCommon.PacketData
{
	public class PDAccountHeroGear
	{
		public int equippedGearSlotId;
		public int gearId;
		public int enchantLevel;
	}
}
