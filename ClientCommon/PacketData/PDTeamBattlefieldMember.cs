/*
 * Team battlefield member: id, name, team number, kill count, point and a DateTimeOffset of the
 * last point change.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDTeamBattlefieldMember
	{
		public int id;
		public string name;
		public int teamNo;
		public int killCount;
		public int point;
		public DateTimeOffset pointUpdateTime;
	}
}
