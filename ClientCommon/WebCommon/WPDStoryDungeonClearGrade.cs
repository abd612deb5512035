namespace WebCommon
{
	/// <summary>
	/// The rates are ints here, whereas WPDSkyDungeonClearGrade uses float factors.
	/// </summary>
	public class WPDStoryDungeonClearGrade
	{
		public int storyDungeonClearGradeId;
		public int playTimeLimit;
		public int goldRewardRate;
		public int expRewardRate;
	}
}
