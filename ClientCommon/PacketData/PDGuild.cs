/*
 * Guild summary: Guid id, name, master, level, long battle power and member count.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDGuild
	{
		public Guid id;
		public string name;
		public string masterName;
		public int masterId;
		public int level;
		public long battlePower;
		public int memberCount;
	}
}
