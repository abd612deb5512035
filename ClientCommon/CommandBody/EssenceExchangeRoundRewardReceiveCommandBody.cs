/*
 * Body payload identifying a continentId, a round and a turn, all as ints.
 */
namespace ClientCommon.CommandBody
{
	public class EssenceExchangeRoundRewardReceiveCommandBody : Body
	{
		public int continentId;
		public int round;
		public int turn;
	}
}
