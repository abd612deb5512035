/*
 * Body payload describing a place: arena and guild battlefield statues, myAccountHero, other
 * account heroes, monster instances and drop objects, each held in its own field.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class EnterPortalResponseBody : Body
	{
		public PDArenaStatue arenaStatue;
		public PDGuildBattlefieldStatue guildBattlefieldStatue;
		public PDAccountHero myAccountHero;
		public PDAccountHero[] accountHeroes;
		public PDMonsterInstance[] monsters;
		public PDDropObject[] dropObjects;
	}
}
