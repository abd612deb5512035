/*
 * Carries the int ranking whose cashback reward is received.
 */
namespace ClientCommon.CommandBody
{
	public class SuperCashbackEventRewardReceiveCommandBody : Body
	{
		public int ranking;
	}
}
