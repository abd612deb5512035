/*
 * Holds dia and ownDia ints, the same two fields as the third variant.
 */
namespace ClientCommon.CommandBody
{
	public class LevelUpPackageEventRewardReceiveResponseBody : Body
	{
		public int dia;
		public int ownDia;
	}
}
