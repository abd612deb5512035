/*
 * Carries one Guid, guildId, which is Guid.Empty if left unset.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class GuildApplyCommandBody : Body
	{
		public Guid guildId;
	}
}
