/*
 * Returns the sender's account hero, a DateTime and the target's received cheer count.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SendCheerResponseBody : Body
	{
		public PDAccountHero accountHero;
		public DateTime date;
		/// <summary>
		/// Field name tagetAccountHeroReceivedCheerCount is spelled as declared and must be used as
		/// is.
		/// </summary>
		public int tagetAccountHeroReceivedCheerCount;
	}
}
