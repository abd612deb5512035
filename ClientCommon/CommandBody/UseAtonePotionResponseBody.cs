/*
 * Returns pkPoint together with a DateTime stamp.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class UseAtonePotionResponseBody : Body
	{
		public int pkPoint;
		public DateTime date;
	}
}
