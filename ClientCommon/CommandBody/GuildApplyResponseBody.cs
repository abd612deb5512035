/*
 * Holds an isMember flag with guild id, name, grade, points and a float battlefield buff remaining
 * time.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class GuildApplyResponseBody : Body
	{
		public bool isMember;
		public Guid guildId;
		public string guildName;
		public int guildMemberGrade;
		public int guildPoint;
		public float guildBattlefieldWinnerBuffRemainingTime;
	}
}
