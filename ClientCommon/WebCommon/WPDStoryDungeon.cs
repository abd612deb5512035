namespace WebCommon
{
	/// <summary>
	/// Holds int ids and settings, name and scene strings, and three float start positions.
	/// </summary>
	public class WPDStoryDungeon
	{
		public int continentId;
		public int storyDungeonId;
		public string name;
		public string nameKey;
		public int requiredMainQuestId;
		public string sceneName;
		public float startXPosition;
		public float startYPosition;
		public float startZPosition;
		public int locationId;
		/// <summary>
		/// Has the same four rewardPick ints as WPDSkyDungeon, but no startRadius field.
		/// </summary>
		public int rewardPick2UnOwnDia;
		public int rewardPick3UnOwnDia;
		public int rewardPick4UnOwnDia;
		public int rewardPickAllUnOwnDia;
	}
}
