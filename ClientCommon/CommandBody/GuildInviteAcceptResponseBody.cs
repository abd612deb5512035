/*
 * Holds one float, guildBattlefieldWinnerBuffRemainingTime, also found in the guild apply
 * response.
 */
namespace ClientCommon.CommandBody
{
	public class GuildInviteAcceptResponseBody : Body
	{
		public float guildBattlefieldWinnerBuffRemainingTime;
	}
}
