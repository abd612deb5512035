/*
 * Command body carrying one int, ranking.
 */
namespace ClientCommon.CommandBody
{
	public class BossSlayerEventRewardReceiveCommandBody : Body
	{
		public int ranking;
	}
}
