/*
 * Returns the sender's account hero, a DateTime and the target's received cheer count.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SendFieldOfHonorRankingCheerResponseBody : Body
	{
		public PDAccountHero accountHero;
		public DateTime date;
		/// <summary>
		/// Field name tagetAccountHeroReceivedCheerCount matches the one in SendCheerResponseBody.
		/// </summary>
		public int tagetAccountHeroReceivedCheerCount;
	}
}
