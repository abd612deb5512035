/*
 * Holds guild level, gold and water of life, plus PDAccountHeroGuildProductCount entries for
 * product counts.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GuildProductListResponseBody : Body
	{
		public int level;
		public long guildUnOwnGold;
		public int guildWaterOfLife;
		public PDAccountHeroGuildProductCount[] guildProductCounts;
	}
}
