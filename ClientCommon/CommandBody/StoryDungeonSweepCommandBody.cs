/*
 * Carries the story dungeon id and difficulty to sweep, both as ints.
 */
namespace ClientCommon.CommandBody
{
	public class StoryDungeonSweepCommandBody : Body
	{
		public int storyDungeonId;
		public int difficulty;
	}
}
