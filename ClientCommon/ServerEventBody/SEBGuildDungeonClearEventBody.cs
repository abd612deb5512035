/*
 * Guild dungeon clear event body: ranking and the gold, exp and guild point rewards, then the
 * hero's long exp, guild point, hp, level, own gold, stat points and four stats.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBGuildDungeonClearEventBody : Body
	{
		public int ranking;
		public int rewardOwnGold;
		public int rewardExp;
		public int rewardGuildPoint;
		public long exp;
		public int guildPoint;
		public int hp;
		public int level;
		public int ownGold;
		public int statAgility;
		public int statIntelligence;
		public int statPoint;
		public int statStamina;
		public int statStrength;
	}
}
