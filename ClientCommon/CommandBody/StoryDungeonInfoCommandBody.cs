/*
 * Carries the int id of the story dungeon to describe.
 */
namespace ClientCommon.CommandBody
{
	public class StoryDungeonInfoCommandBody : Body
	{
		public int storyDungeonId;
	}
}
