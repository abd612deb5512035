/*
 * Returns the next round as a PDDailyQuestRound and the player's dia.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SuppressionQuestRoundCompleteResponseBody : Body
	{
		public PDDailyQuestRound nextRound;
		public int ownDia;
	}
}
