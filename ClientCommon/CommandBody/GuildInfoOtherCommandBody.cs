/*
 * Carries one Guid, guildId, naming the guild whose details are requested.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class GuildInfoOtherCommandBody : Body
	{
		public Guid guildId;
	}
}
