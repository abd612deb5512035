/*
 * Returns starEssense as int together with a DateTime stamp.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class UseNormalStarEssensePocketResponseBody : Body
	{
		public int starEssense;
		public DateTime date;
	}
}
