/*
 * Holds myAccountHero, the other accountHeroes, and PDMonsterInstance entries in three separate
 * fields.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GuildDungeonEnterResponseBody : Body
	{
		public PDAccountHero myAccountHero;
		public PDAccountHero[] accountHeroes;
		public PDMonsterInstance[] monsters;
	}
}
