/*
 * Holds a single int, currentDungeonId, which is zero when left unset.
 */
namespace ClientCommon.CommandBody
{
	public class GuildDungeonListResponseBody : Body
	{
		public int currentDungeonId;
	}
}
