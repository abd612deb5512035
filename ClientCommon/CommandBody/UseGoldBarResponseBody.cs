/*
 * Returns ownGold as int together with a DateTime stamp.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class UseGoldBarResponseBody : Body
	{
		public int ownGold;
		public DateTime date;
	}
}
