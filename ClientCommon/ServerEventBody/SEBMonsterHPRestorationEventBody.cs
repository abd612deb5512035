/*
 * Body subclass with a long monster instance id plus hp and restoredHP integers.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBMonsterHPRestorationEventBody : Body
	{
		public long monsterInstanceId;
		public int hp;
		public int restoredHP;
	}
}
