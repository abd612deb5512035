/*
 * Holds a guild's id, level, master, member count, message, name, gold, water of life, and disband
 * flag with remaining time.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class GuildInfoOtherResponseBody : Body
	{
		public Guid id;
		public int level;
		public int masterId;
		public string masterName;
		public int memberCount;
		public string message;
		public string name;
		public long unOwnGold;
		public int waterOfLife;
		public bool isDisbanding;
		public float disbandRemainingTime;
	}
}
