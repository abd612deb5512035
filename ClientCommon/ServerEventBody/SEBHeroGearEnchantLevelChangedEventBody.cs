/*
 * Hero gear enchant change: hero id, gear slot and enchant level.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBHeroGearEnchantLevelChangedEventBody : Body
	{
		public int accountHeroId;
		public int gearSlotId;
		public int enchantLevel;
	}
}
