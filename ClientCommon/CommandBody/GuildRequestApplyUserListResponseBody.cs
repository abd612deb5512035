/*
 * Holds the isAutoJoin flag with an array of PDGuildApplyUser entries in appUsers.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GuildRequestApplyUserListResponseBody : Body
	{
		public bool isAutoJoin;
		public PDGuildApplyUser[] appUsers;
	}
}
