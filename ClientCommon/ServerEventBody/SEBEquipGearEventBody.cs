/*
 * Gear equip event body: hero, gear slot, gear id, enchant level and move speed.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBEquipGearEventBody : Body
	{
		public int accountHeroId;
		public int gearSlotId;
		public int gearId;
		public int enchantLevel;
		public float moveSpeed;
	}
}
