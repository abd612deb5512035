/*
 * One daily quest round: target monster, required and killed counts, rewards and star grade.
 */
namespace ClientCommon.PacketData
{
	public class PDDailyQuestRound
	{
		public int no;
		public int monsterId;
		public int monsterCount;
		public int monsterKillCount;
		public int rewardId;
		public int rewardItemGroupId;
		public int starGrade;
		public bool isStarGradeUp;
	}
}
