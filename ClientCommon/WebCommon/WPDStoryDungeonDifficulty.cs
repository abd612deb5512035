namespace WebCommon
{
	/// <summary>
	/// Six public ints, storyDungeonId through monsterId, with no methods.
	/// </summary>
	public class WPDStoryDungeonDifficulty
	{
		public int storyDungeonId;
		public int difficulty;
		public int recommandPower;
		public int ownGold;
		public int exp;
		public int monsterId;
	}
}
