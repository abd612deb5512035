/*
 * Guild application accepted: guild Guid, name and float winner buff remaining time.
 */
using System;

namespace ClientCommon.ServerEventBody
{
	public class SEBGuildApplicationAcceptedEventBody : Body
	{
		public Guid guildId;
		public string guildName;
		public float guildBattlefieldWinnerBuffRemainingTime;
	}
}
