/*
 * Holds one array of PDGuildActiveLog entries, null unless it is assigned.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GuildActiveJournalResponseBody : Body
	{
		public PDGuildActiveLog[] guildActiveLogs;
	}
}
