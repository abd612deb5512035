namespace ClientCommon.PacketData
{
	public class PDMonsterInstance
	{
		public long instanceId;
		public int monsterCharacterId;
		public float attackRange;
		public float attackSpeed;
		public float hitRange;
		public int hp;
		public int hpRecovery;
		public int level;
		public int maxHP;
		public int monsterId;
		public float moveSpeed;
		public string nameKey;
		public float scale;
		public float visibilityDistance;
		public PDVector3 position;
		public float rotationY;
		public int skillId;
		public int instanceType;
		public PDVector3 spawnedPosition;
		public float spawnedRotationY;
	}
}
