/*
 * Carries one int, dungeonId, selecting which dungeon's details are asked for.
 */
namespace ClientCommon.CommandBody
{
	public class GuildDungeonInfoCommandBody : Body
	{
		public int dungeonId;
	}
}
