/*
 * Command body carrying one int, ranking.
 */
namespace ClientCommon.CommandBody
{
	public class ChargeMasterEventRewardReceiveCommandBody : Body
	{
		public int ranking;
	}
}
