/*
 * Body subclass that gives a monster instance id, an attack motion number and a float rotationY.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBMonsterBeginAttackEventBody : Body
	{
		public float rotationY;
		public int attackMotionNo;
		public long monsterInstanceId;
	}
}
