namespace ClientCommon.ServerEventBody
{
	public class SEBMonsterAbnormalStateFinishedEventBody : Body
	{
		public long monsterInstanceId;
		public long abnormalStateInstanceId;
		public float moveSpeed;
	}
}
