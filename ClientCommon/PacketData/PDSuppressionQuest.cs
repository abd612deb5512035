namespace ClientCommon.PacketData
{
	public class PDSuppressionQuest
	{
		public int chapterId;
		public bool completed;
		public PDDailyQuestRound currentRound;
	}
}
