/*
 * Holds a nullable Guid id, which can be left null, plus battle power, level, master and member
 * summary fields.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class GuildSearchByNameResponseBody : Body
	{
		public Guid? id;
		public long battlePower;
		public int level;
		public int masterId;
		public string masterName;
		public int memberCount;
		public string name;
	}
}
