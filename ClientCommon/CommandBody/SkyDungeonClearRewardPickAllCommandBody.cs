/*
 * Declares no fields; picking all sky dungeon clear rewards takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class SkyDungeonClearRewardPickAllCommandBody : Body
	{
	}
}
