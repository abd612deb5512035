/*
 * Carries one int, rewardNo, choosing which level reward is claimed.
 */
namespace ClientCommon.CommandBody
{
	public class HeroLevelGetRewardCommandBody : Body
	{
		public int rewardNo;
	}
}
