/*
 * Declares no fields; picking all story dungeon clear rewards takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class StoryDungeonClearRewardPickAllCommandBody : Body
	{
	}
}
