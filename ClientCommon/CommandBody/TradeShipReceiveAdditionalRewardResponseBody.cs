/*
 * Returns an updated hero plus a dia amount and a long rewardExp.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class TradeShipReceiveAdditionalRewardResponseBody : Body
	{
		public PDAccountHero accountHero;
		public int dia;
		public long rewardExp;
	}
}
