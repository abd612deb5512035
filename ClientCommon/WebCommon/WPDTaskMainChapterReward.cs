namespace WebCommon
{
	/// <summary>
	/// Seven public ints, entryId through unOwnDiaPerCount, with no logic.
	/// </summary>
	public class WPDTaskMainChapterReward
	{
		public int entryId;
		public int mainChapterId;
		public int exp;
		public int ownGold;
		public int ownDia;
		public int totalGoldPerCount;
		public int unOwnDiaPerCount;
	}
}
