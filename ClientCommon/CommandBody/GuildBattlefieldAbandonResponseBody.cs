/*
 * Holds reward amounts (rewardExp, famePoint, rewardMagicPowder) and point, with the hero's hp,
 * exp, magic powder, level, five stats and continentId.
 */
namespace ClientCommon.CommandBody
{
	public class GuildBattlefieldAbandonResponseBody : Body
	{
		public int point;
		public long rewardExp;
		public int famePoint;
		public long rewardMagicPowder;
		public int hp;
		public long exp;
		public long magicPowder;
		public int level;
		public int statAgility;
		public int statIntelligence;
		public int statPoint;
		public int statStamina;
		public int statStrength;
		public int continentId;
	}
}
