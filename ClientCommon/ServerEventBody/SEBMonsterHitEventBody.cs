/*
 * Body subclass for a monster hit, bundling a PDHitResult with hp, maxHP, moveSpeed and a PDKiller
 * record.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBMonsterHitEventBody : Body
	{
		public PDHitResult hitResult;
		public long monsterInstanceId;
		public int hp;
		public int maxHP;
		public float moveSpeed;
		public PDKiller killer;
	}
}
