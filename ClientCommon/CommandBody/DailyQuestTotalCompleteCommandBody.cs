/*
 * Body payload carrying a single DateTime field named date.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class DailyQuestTotalCompleteCommandBody : Body
	{
		public DateTime date;
	}
}
