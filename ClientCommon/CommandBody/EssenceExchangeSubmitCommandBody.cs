/*
 * Body payload identifying a continentId, a round and a turn, all ints.
 */
namespace ClientCommon.CommandBody
{
	public class EssenceExchangeSubmitCommandBody : Body
	{
		public int continentId;
		public int round;
		public int turn;
	}
}
