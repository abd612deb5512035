/*
 * Response holding continentId, point, a 64-bit rewardExp and rewardAchievePoint.
 */
namespace ClientCommon.CommandBody
{
	public class ArenaAbandonResponseBody : Body
	{
		public int continentId;
		public int point;
		public long rewardExp;
		public int rewardAchievePoint;
	}
}
