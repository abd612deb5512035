/*
 * Body payload with the next PDDailyQuestRound, changed inventory slots and the account hero data.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class DailyQuestRoundCompleteResponseBody : Body
	{
		public PDDailyQuestRound nextRound;
		public PDInventorySlot[] changedInventorySlots;
		public PDAccountHero accountHero;
	}
}
