/*
 * Guild battlefield result: point, ranking, winner guild name and Guid, long exp, fame point and
 * magic powder rewards, and the hero's hp, long exp, int fame point, long magic powder, level,
 * stat points and four stats.
 */
using System;

namespace ClientCommon.ServerEventBody
{
	public class SEBGuildBattlefieldCompletedEventBody : Body
	{
		public int point;
		public string winnerGuildName;
		public long rewardExp;
		public long rewardFamePoint;
		public int ranking;
		public long rewardMagicPowder;
		public int hp;
		public long exp;
		public int famePoint;
		public long magicPowder;
		public int level;
		public int statAgility;
		public int statIntelligence;
		public int statPoint;
		public int statStamina;
		public int statStrength;
		public Guid winnerGuildId;
	}
}
