/*
 * No fields; starting a sky dungeon takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class SkyDungeonStartCommandBody : Body
	{
	}
}
