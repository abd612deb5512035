/*
 * Reports compose results: changed slots, remaining magic powder, the resulting gear id, grade and
 * awake level, changed attributes, and success and requirement flags.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class UltimateGearComposeResponseBody : Body
	{
		public PDInventorySlot[] changedInventorySlots;
		public long magicPowder;
		public int gearId;
		public int gearGrade;
		public int awakeLevel;
		public bool gearOwned;
		public PDAccountHeroGearAttribute[] changedGearAttributes;
		public bool isSuccess;
		public bool equipRequirementIgnored;
	}
}
