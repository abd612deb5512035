/*
 * Battlefield member with camp Guid, kills, points and a DateTimeOffset update time.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDGuildBattlefieldMember
	{
		public int id;
		public string name;
		public Guid campId;
		public int killCount;
		public int point;
		public DateTimeOffset pointUpdateTime;
	}
}
