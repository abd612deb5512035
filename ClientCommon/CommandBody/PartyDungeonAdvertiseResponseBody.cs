/*
 * Carries one DateTime returned for the party dungeon advertisement command.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class PartyDungeonAdvertiseResponseBody : Body
	{
		public DateTime time;
	}
}
