/*
 * Body subclass that gives a PDVector3 position plus arrays of added account heroes, monsters and
 * drop objects; unlike the interest target change body, it has no removal arrays.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBMyEndFlyEventBody : Body
	{
		public PDVector3 position;
		public PDAccountHero[] addedAccountHeroes;
		public PDMonsterInstance[] addedMonsters;
		public PDDropObject[] addedDropObjects;
	}
}
