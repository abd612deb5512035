/*
 * Body subclass with id, killCount, point and a DateTimeOffset pointUpdateTime, like the final
 * round point body.
 */
using System;

namespace ClientCommon.ServerEventBody
{
	public class SEBTournamentArenaTrialMemberPointChangedEventBody : Body
	{
		public int id;
		public int killCount;
		public int point;
		public DateTimeOffset pointUpdateTime;
	}
}
