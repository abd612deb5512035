/*
 * Returns the resulting achievePoint together with a DateTime stamp.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class UseAchieveSealResponseBody : Body
	{
		public int achievePoint;
		public DateTime date;
	}
}
