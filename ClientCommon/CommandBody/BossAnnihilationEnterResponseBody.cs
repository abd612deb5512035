/*
 * Response holding the own PDAccountHero, then arrays of other heroes, monster instances, monster
 * damages and party damages.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class BossAnnihilationEnterResponseBody : Body
	{
		public PDAccountHero myAccountHero;
		public PDAccountHero[] accountHeroes;
		public PDMonsterInstance[] monsters;
		public PDMonsterDamage[] monsterDamages;
		public PDMonsterPartyDamage[] monsterPartyDamages;
	}
}
