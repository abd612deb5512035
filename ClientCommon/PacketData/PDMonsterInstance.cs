/*
 * Fields for one monster: long instance id, monster and character ids, current and spawn position
 * and Y rotation, attack and hit ranges, attack and move speed, hp, hp recovery, level, max HP,
 * scale, visibility distance, skill id and instance type. The sky dungeon, story dungeon and trade
 * ship monster and object types in this document all derive from it.
 */
namespace ClientCommon.PacketData
{
	public class PDMonsterInstance
	{
		public long instanceId;
		public int monsterId;
		public float rotationY;
		public PDVector3 spawnedPosition;
		public float spawnedRotationY;
		public int monsterCharacterId;
		public float attackRange;
		public float attackSpeed;
		public float hitRange;
		public int hp;
		public int hpRecovery;
		public int level;
		public int maxHP;
		public float moveSpeed;
		public string nameKey;
		public float scale;
		public float visibilityDistance;
		public PDVector3 position;
		public int skillId;
		public int instanceType;
	}
}
