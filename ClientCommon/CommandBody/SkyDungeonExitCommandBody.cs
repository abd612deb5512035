/*
 * Declares no fields; exiting a sky dungeon carries no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class SkyDungeonExitCommandBody : Body
	{
	}
}
