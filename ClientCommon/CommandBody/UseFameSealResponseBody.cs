/*
 * Returns famePoint together with a DateTime stamp.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class UseFameSealResponseBody : Body
	{
		public int famePoint;
		public DateTime date;
	}
}
