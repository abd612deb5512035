/*
 * Holds one Guid, guildId, which is Guid.Empty until it is assigned.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class GuildCreateResponseBody : Body
	{
		public Guid guildId;
	}
}
