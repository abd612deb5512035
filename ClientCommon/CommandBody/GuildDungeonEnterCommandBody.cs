/*
 * Carries one long, instanceId, naming the dungeon instance the request refers to.
 */
namespace ClientCommon.CommandBody
{
	public class GuildDungeonEnterCommandBody : Body
	{
		public long instanceId;
	}
}
