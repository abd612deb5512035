/*
 * Body payload returning a lastAdvertisementTime, a long instanceId and the myAccountHero entry.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FallenCityCreateResponseBody : Body
	{
		public DateTime lastAdvertisementTime;
		public long instanceId;
		public PDAccountHero myAccountHero;
	}
}
