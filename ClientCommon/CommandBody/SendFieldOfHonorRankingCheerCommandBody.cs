/*
 * Carries the int ranking position of the hero to cheer.
 */
namespace ClientCommon.CommandBody
{
	public class SendFieldOfHonorRankingCheerCommandBody : Body
	{
		public int targetRanking;
	}
}
