/*
 * Holds a nullable startDate, a non-nullable endDate and an int activateVipLevel.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class NewServerEventActivateResponseBody : Body
	{
		public DateTime? startDate;
		public DateTime endDate;
		public int activateVipLevel;
	}
}
