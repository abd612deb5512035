/*
 * Returns beadPowder as long together with a DateTime stamp.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class UseBeadPocketResponseBody : Body
	{
		public long beadPowder;
		public DateTime date;
	}
}
