/*
 * Daily quest state per chapter, with reward ids and the current round.
 */
namespace ClientCommon.PacketData
{
	public class PDAccountHeroDailyQuest
	{
		public int chapterId;
		public bool completed;
		public int rewardId;
		public int rewardItemGroupId;
		public PDDailyQuestRound currentRound;
	}
}
