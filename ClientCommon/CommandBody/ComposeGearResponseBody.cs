/*
 * Body payload reporting changed inventory slots, magic powder as a long, a gear id, gear
 * ownership, changed gear attributes and an equip requirement flag.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class ComposeGearResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public long magicPowder;
		public int gearId;
		public bool gearOwned;
		public PDAccountHeroGearAttribute[] changedGearAttributes;
		public bool equipRequirementIgnored;
	}
}
