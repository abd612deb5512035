/*
 * Carries one int, day, choosing which day's reward is claimed.
 */
namespace ClientCommon.CommandBody
{
	public class NewServerEventRewardReceiveCommandBody : Body
	{
		public int day;
	}
}
