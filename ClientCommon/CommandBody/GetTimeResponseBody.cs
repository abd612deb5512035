/*
 * Body payload carrying a single DateTime field named time.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class GetTimeResponseBody : Body
	{
		public DateTime time;
	}
}
