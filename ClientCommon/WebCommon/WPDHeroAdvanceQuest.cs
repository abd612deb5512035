/*
 * Advance quest with name and guide keys, a money type and count, a story dungeon id and
 * difficulty, and a targetCount.
 */
namespace WebCommon
{
	public class WPDHeroAdvanceQuest
	{
		public int advanceQuestId;
		public string nameKey;
		public string targetGuideKey;
		public int moneyType;
		public int moneyCount;
		public int storyDungeonId;
		public int dungeonDifficulty;
		public int targetCount;
	}
}
