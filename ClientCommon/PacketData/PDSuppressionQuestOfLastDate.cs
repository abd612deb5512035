namespace ClientCommon.PacketData
{
	public class PDSuppressionQuestOfLastDate
	{
		public int chapterId;
		public bool completed;
		public PDDailyQuestRound currentRound;
	}
}
