/*
 * Returns the hero's state after abandoning: hp, exp, points, level, stats, continent id and the
 * rewards granted.
 */
namespace ClientCommon.CommandBody
{
	public class TeamBattlefieldAbandonResponseBody : Body
	{
		/// <summary>
		/// Totals such as exp, achievePoint and magicPowder travel with their separate reward
		/// amounts below, so both the result and the gain are known.
		/// </summary>
		public int hp;
		public long exp;
		public int achievePoint;
		public long magicPowder;
		public int level;
		public int statAgility;
		public int statIntelligence;
		public int statPoint;
		public int statStamina;
		public int statStrength;
		public int continentId;
		public int point;
		/// <summary>
		/// Reward exp and magic powder are long, while the achieve point reward is int.
		/// </summary>
		public long rewardExp;
		public int rewardAchievePoint;
		public long rewardMagicPowder;
	}
}
