namespace WebCommon
{
	/// <summary>
	/// Two public ints, chapterId and mainQuestCompletedCount, without methods.
	/// </summary>
	public class WPDMainQuestComplete
	{
		public int chapterId;
		public int mainQuestCompletedCount;
	}
}
