/*
 * Holds one PDGuild array, guilds, which is null unless it is assigned.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GuildRequestGuildInviteListResponseBody : Body
	{
		public PDGuild[] guilds;
	}
}
