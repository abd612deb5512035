/*
 * Command body carrying one int, rewardExpType.
 */
namespace ClientCommon.CommandBody
{
	public class AnkouTombReceiveAdditionalRewardCommandBody : Body
	{
		public int rewardExpType;
	}
}
