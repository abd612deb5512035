/*
 * Body payload pairing a DateTime date with an int roundNo value.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class DailyQuestRoundPayCompleteCommandBody : Body
	{
		public DateTime date;
		public int roundNo;
	}
}
