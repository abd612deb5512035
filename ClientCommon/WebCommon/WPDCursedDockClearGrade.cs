/*
 * Clear grade row with npcRemainHpRate and rewardRate integers for each clearGradeId.
 */
namespace WebCommon
{
	public class WPDCursedDockClearGrade
	{
		public int clearGradeId;
		public int npcRemainHpRate;
		public int rewardRate;
	}
}
