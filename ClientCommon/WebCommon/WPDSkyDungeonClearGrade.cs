namespace WebCommon
{
	/// <summary>
	/// Holds two ints and two float factors; WPDStoryDungeonClearGrade uses int rates instead.
	/// </summary>
	public class WPDSkyDungeonClearGrade
	{
		public int clearGradeId;
		public int playTimeLimit;
		public float goldRewardFactor;
		public float expRewardFactor;
	}
}
