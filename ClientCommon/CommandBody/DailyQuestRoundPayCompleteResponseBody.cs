/*
 * Body payload with an int dia, the next daily quest round, changed inventory slots and account
 * hero data.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class DailyQuestRoundPayCompleteResponseBody : Body
	{
		public int dia;
		public PDDailyQuestRound nextRound;
		public PDInventorySlot[] changedInventorySlots;
		public PDAccountHero accountHero;
	}
}
