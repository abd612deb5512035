/*
 * Carries the int dungeon id whose sky dungeon list is asked.
 */
namespace ClientCommon.CommandBody
{
	public class SkyDungeonListCommandBody : Body
	{
		public int dungeonId;
	}
}
