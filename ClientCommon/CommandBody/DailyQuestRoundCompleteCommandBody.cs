/*
 * Body payload pairing a DateTime date with an int roundNo.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class DailyQuestRoundCompleteCommandBody : Body
	{
		public DateTime date;
		public int roundNo;
	}
}
