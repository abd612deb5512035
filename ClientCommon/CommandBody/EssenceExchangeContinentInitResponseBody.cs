/*
 * Body payload with an int dia, an int turn and a float turnRemainingTime.
 */
namespace ClientCommon.CommandBody
{
	public class EssenceExchangeContinentInitResponseBody : Body
	{
		public int dia;
		public int turn;
		public float turnRemainingTime;
	}
}
