/*
 * Returns a single int dia value after the reward is received.
 */
namespace ClientCommon.CommandBody
{
	public class SuperCashbackEventRewardReceiveResponseBody : Body
	{
		public int dia;
	}
}
