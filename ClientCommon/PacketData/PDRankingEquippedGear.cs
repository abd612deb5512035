/*
 * Gear equipped by a ranked hero: slot id, gear id, enchant level and account hero id.
 */
namespace ClientCommon.PacketData
{
	public class PDRankingEquippedGear
	{
		public int slotId;
		public int gearId;
		public int enchantLevel;
		public int accountHeroId;
	}
}
