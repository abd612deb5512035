/*
 * Body payload with an isFlying flag, position, rotationY and hp, then the same hero, monster,
 * drop object and statue fields as EnterPortalResponseBody, but without a myAccountHero field.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class EnterPrevPlaceResponseBody : Body
	{
		public bool isFlying;
		public PDVector3 position;
		public float rotationY;
		public int hp;
		public PDAccountHero[] accountHeroes;
		public PDMonsterInstance[] monsters;
		public PDDropObject[] dropObjects;
		public PDArenaStatue arenaStatue;
		public PDGuildBattlefieldStatue guildBattlefieldStatue;
	}
}
