/*
 * Holds one PDGuild array, guilds, the same shape as the invite list response.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GuildRequestGuildListResponseBody : Body
	{
		public PDGuild[] guilds;
	}
}
