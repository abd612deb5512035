/*
 * Guild invitation: membership flag, guild Guid and name, and a float winner buff remaining time.
 */
using System;

namespace ClientCommon.ServerEventBody
{
	public class SEBGuildInvitedEventBody : Body
	{
		public bool isMember;
		public Guid guildId;
		public string guildName;
		public float guildBattlefieldWinnerBuffRemainingTime;
	}
}
