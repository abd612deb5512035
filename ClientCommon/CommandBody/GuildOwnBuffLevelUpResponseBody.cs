/*
 * Holds the guild's long gold and int water-of-life totals with an int level.
 */
namespace ClientCommon.CommandBody
{
	public class GuildOwnBuffLevelUpResponseBody : Body
	{
		public long guildUnOwnGold;
		public int guildWaterOfLife;
		public int level;
	}
}
