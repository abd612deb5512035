/*
 * Body payload with ownGold as an int, unOwnGold as a long, and an int nextRound.
 */
namespace ClientCommon.CommandBody
{
	public class EssenceExchangeNextRoundResponseBody : Body
	{
		public int ownGold;
		public long unOwnGold;
		public int nextRound;
	}
}
