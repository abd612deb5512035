/*
 * Carries the difficulty and the story dungeon id, both as ints.
 */
namespace ClientCommon.CommandBody
{
	public class StoryDungeonPlayCommandBody : Body
	{
		public int difficulty;
		public int storyDungeonId;
	}
}
