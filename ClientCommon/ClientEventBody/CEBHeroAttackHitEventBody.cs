/*
 * Hit payload holding an auto-battle flag, attacker and hero ids, and a 64-bit monster instance
 * id.
 */
namespace ClientCommon.ClientEventBody
{
	public class CEBHeroAttackHitEventBody : Body
	{
		public bool isAutoBattle;
		public int attackerId;
		public int accountHeroId;
		public long monsterInstanceId;
	}
}
