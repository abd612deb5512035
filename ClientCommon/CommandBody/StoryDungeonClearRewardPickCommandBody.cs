/*
 * No fields, so a single story dungeon reward pick takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class StoryDungeonClearRewardPickCommandBody : Body
	{
	}
}
