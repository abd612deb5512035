/*
 * Body payload with exp as a long, then level, statPoint and the stamina, strength, agility and
 * intelligence ints, plus changed inventory slots.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FieldOfHonorRankingRewardReceiveResponseBody : Body
	{
		public long exp;
		public int level;
		public int statPoint;
		public int statStamina;
		public int statStrength;
		public int statAgility;
		public int statIntelligence;
		public PDInventorySlot[] changedInventorySlots;
	}
}
