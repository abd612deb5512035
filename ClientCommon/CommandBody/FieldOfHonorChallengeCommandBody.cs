/*
 * Body payload with a target hero id, a target ranking and an isFree flag.
 */
namespace ClientCommon.CommandBody
{
	public class FieldOfHonorChallengeCommandBody : Body
	{
		public int targetAccountHeroId;
		public int targetRanking;
		public bool isFree;
	}
}
