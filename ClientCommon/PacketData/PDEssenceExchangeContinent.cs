/*
 * A continent's essence exchange state: turn, remaining turn time and current round.
 */
namespace ClientCommon.PacketData
{
	public class PDEssenceExchangeContinent
	{
		public int continentId;
		public float turnRemainingTime;
		public int turn;
		public PDEssenceExchangeRound round;
	}
}
