/*
 * Body subclass with a DateTime time, a master name string, a dungeon type, a long instance id and
 * a dungeon id field named dungoenId.
 */
using System;

namespace ClientCommon.ServerEventBody
{
	public class SEBPartyDungeonAdvertisementEventBody : Body
	{
		public DateTime time;
		public string masterName;
		public int dungeonType;
		public long instanceId;
		public int dungoenId;
	}
}
