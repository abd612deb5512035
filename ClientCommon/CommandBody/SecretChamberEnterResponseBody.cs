/*
 * Returns the chamber's members, the player's own hero, the master's id and last advertisement
 * time.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SecretChamberEnterResponseBody : Body
	{
		public DateTime lastAdvertisementTime;
		/// <summary>
		/// Members and myAccountHero are separate fields, so the player's own hero travels on its
		/// own.
		/// </summary>
		public PDAccountHero[] members;
		public PDAccountHero myAccountHero;
		public int masterId;
	}
}
