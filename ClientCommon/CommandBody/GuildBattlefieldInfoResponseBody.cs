/*
 * Holds two counts, memberCount and campMemberCount, as plain ints.
 */
namespace ClientCommon.CommandBody
{
	public class GuildBattlefieldInfoResponseBody : Body
	{
		public int memberCount;
		public int campMemberCount;
	}
}
