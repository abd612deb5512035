/*
 * Returns the continent id, point and the exp, fame and achieve point rewards.
 */
namespace ClientCommon.CommandBody
{
	public class TournamentArenaTrialAbandonResponseBody : Body
	{
		public int continentId;
		public int point;
		/// <summary>
		/// rewardExp is long; the other reward fields are int.
		/// </summary>
		public long rewardExp;
		public int rewardFamePoint;
		public int rewardAchievePoint;
	}
}
