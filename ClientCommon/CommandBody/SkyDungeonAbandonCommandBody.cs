/*
 * No fields; abandoning a sky dungeon carries no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class SkyDungeonAbandonCommandBody : Body
	{
	}
}
