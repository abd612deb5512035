/*
 * Carries the DateTime date and the int number of the completed round.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class SuppressionQuestRoundCompleteCommandBody : Body
	{
		public DateTime date;
		public int roundNo;
	}
}
