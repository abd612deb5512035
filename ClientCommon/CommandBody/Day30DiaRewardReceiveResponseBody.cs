/*
 * Body payload with two ints, unOwnDia and ownDia, kept as separate fields.
 */
namespace ClientCommon.CommandBody
{
	public class Day30DiaRewardReceiveResponseBody : Body
	{
		public int unOwnDia;
		public int ownDia;
	}
}
