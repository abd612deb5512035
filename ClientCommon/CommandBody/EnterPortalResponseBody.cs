using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class EnterPortalResponseBody : Body
	{
		public PDAccountHero myAccountHero;
		public PDAccountHero[] accountHeroes;
		public PDMonsterInstance[] monsters;
		public PDDropObject[] dropObjects;
		public PDArenaStatue arenaStatue;
		public PDGuildBattlefieldStatue guildBattlefieldStatue;
	}
}
