/*
 * Daily content event body: a date with the hero's daily quest and suppression quest data.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBDailyContentAddEventBody : Body
	{
		public DateTime date;
		public PDAccountHeroDailyQuest dailyQuest;
		public PDAccountHeroSuppressionQuest suppressionQuest;
	}
}
