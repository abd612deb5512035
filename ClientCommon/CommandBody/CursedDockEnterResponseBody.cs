/*
 * Body payload with a lastAdvertisementTime, an array of member heroes, myAccountHero and an int
 * masterId.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class CursedDockEnterResponseBody : Body
	{
		public DateTime lastAdvertisementTime;
		public PDAccountHero[] members;
		public PDAccountHero myAccountHero;
		public int masterId;
	}
}
