/*
 * Request carrying one int, rewardExpType, chosen by the caller.
 */
namespace ClientCommon.CommandBody
{
	public class TradeShipReceiveAdditionalRewardCommandBody : Body
	{
		public int rewardExpType;
	}
}
