/*
 * Body subclass with a long abnormal state instance id, a long monster instance id and a float
 * moveSpeed.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBMonsterAbnormalStateFinishedEventBody : Body
	{
		public long abnormalStateInstanceId;
		public float moveSpeed;
		public long monsterInstanceId;
	}
}
