/*
 * Holds one array of PDGuildMember entries in guildMembers.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GuildRequestGuildMemberListResponseBody : Body
	{
		public PDGuildMember[] guildMembers;
	}
}
