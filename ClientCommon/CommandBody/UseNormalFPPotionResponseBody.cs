/*
 * Returns fp together with a DateTime stamp.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class UseNormalFPPotionResponseBody : Body
	{
		public int fp;
		public DateTime date;
	}
}
