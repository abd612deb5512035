/*
 * Clear grade with playTimeLimit and expRewardRate integers.
 */
namespace WebCommon
{
	public class WPDExpDungeonClearGrade
	{
		public int expDungeonClearGradeId;
		public int playTimeLimit;
		public int expRewardRate;
	}
}
