/*
 * Body subclass with id, killCount, point and a DateTimeOffset pointUpdateTime, the same shape as
 * the team battlefield point body.
 */
using System;

namespace ClientCommon.ServerEventBody
{
	public class SEBTournamentArenaFinalMemberPointChangedEventBody : Body
	{
		public int id;
		public int killCount;
		public int point;
		public DateTimeOffset pointUpdateTime;
	}
}
