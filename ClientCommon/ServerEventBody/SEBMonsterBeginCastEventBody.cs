/*
 * Body subclass that gives a monster instance id, a PDVector3 target position and a float
 * rotationY.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBMonsterBeginCastEventBody : Body
	{
		public long monsterInstanceId;
		public PDVector3 targetPosition;
		public float rotationY;
	}
}
