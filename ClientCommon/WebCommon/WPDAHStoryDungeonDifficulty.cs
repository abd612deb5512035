/*
 * Plain class with a story dungeon id, difficulty, a clear grade id and an integer bestPlayTime.
 */
namespace WebCommon
{
	public class WPDAHStoryDungeonDifficulty
	{
		public int storyDungeonId;
		public int difficulty;
		public int storyDungeonClearGradeId;
		public int bestPlayTime;
	}
}
