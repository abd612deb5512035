/*
 * Response holding a PDAccountHero, dia and a 64-bit rewardExp.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class AnkouTombReceiveAdditionalRewardResponseBody : Body
	{
		public PDAccountHero accountHero;
		public int dia;
		public long rewardExp;
	}
}
