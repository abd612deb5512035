/*
 * Carries one bool, isOnlyAutoJoinGuild, which is false when left unset.
 */
namespace ClientCommon.CommandBody
{
	public class GuildRequestGuildListCommandBody : Body
	{
		public bool isOnlyAutoJoinGuild;
	}
}
