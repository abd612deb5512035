/*
 * Body subclass with a monster id, a System.DateTime date and an isBoss flag.
 */
using System;

namespace ClientCommon.ServerEventBody
{
	public class SEBMonsterKillEventBody : Body
	{
		public int monsterId;
		public DateTime date;
		public bool isBoss;
	}
}
