/*
 * Keeps the client-side state of one monster, built from separate values or from a
 * PDMonsterInstance packet and refreshed by later packets. Health has two paths: the Hp setter
 * only lowers the stored value, while UpdateHp and UpdateMob overwrite it outright. CanCreateUser
 * tests whether a point lies within 40 units of the monster.
 */
using ClientCommon;
using UnityEngine;

public class Mob
{
    /// <summary>
    /// Backing value for Hp. HpBar starts equal to it but changes only through its own setter or
    /// UpdateMob.
    /// </summary>
    int m_nHp;
    /// <summary>
    /// Position, RotationY, MonsterSkillId and InstanceType keep their defaults here, so Position
    /// stays the zero vector until UpdatePosition or UpdateMob runs.
    /// </summary>
    public Mob(float attackRange, int attackSpeed, float hitRange, int hp, int hpRecovery, long instanceId, int level, int maxHP, int monsterCharacterId, int monsterId, int moveSpeed, string nameKey, float scale, float visibilityDistance)
    {
        AttackRange = attackRange;
        AttackSpeed = attackSpeed;
        HitRange = hitRange;
        m_nHp = hp;
        HpBar = hp;
        HpRecovery = hpRecovery;
        InstanceId = instanceId;
        Level = level;
        MaxHP = maxHP;
        MonsterCharacterId = monsterCharacterId;
        MonsterId = monsterId;
        MoveSpeed = moveSpeed;
        Name = Config.instance.Dic[nameKey];
        Scale = scale;
        VisibilityDistance = visibilityDistance;
    }
    public Mob(ClientCommon.PacketData.PDMonsterInstance monsterInstance)
    {
        AttackRange = monsterInstance.attackRange;
        AttackSpeed = monsterInstance.attackSpeed;
        HitRange = monsterInstance.hitRange;
        m_nHp = monsterInstance.hp;
        HpBar = monsterInstance.hp;
        HpRecovery = monsterInstance.hpRecovery;
        InstanceId = monsterInstance.instanceId;
        Level = monsterInstance.level;
        MaxHP = monsterInstance.maxHP;
        MonsterCharacterId = monsterInstance.monsterCharacterId;
        MonsterId = monsterInstance.monsterId;
        MoveSpeed = monsterInstance.moveSpeed;
        Name = Config.instance.Dic[monsterInstance.nameKey];
        Scale = monsterInstance.scale;
        VisibilityDistance = monsterInstance.visibilityDistance;
        Position = new Vector3( monsterInstance.position.x, monsterInstance.position.y, monsterInstance.position.z);
        RotationY = monsterInstance.rotationY;
        MonsterSkillId = monsterInstance.skillId;
        InstanceType = monsterInstance.instanceType;
    }
    public float AttackRange { get; set; }
    public float AttackSpeed { get; set; }
    public float HitRange { get; set; }
    public int Hp
    {
        get
        {
            return m_nHp;
        }

        set
        {
            // Only decreases are applied: at 100, setting 80 stores 80, but setting 120 keeps 100,
            // so raising health must go through UpdateHp or UpdateMob.
            if(m_nHp > value)
            {
                m_nHp = value;
            }
        }
    }
    public int HpBar { get; set; }
    public int HpRecovery { get; set; }
    public long InstanceId { get; set; }
    public int Level { get; set; }
    public int MaxHP { get; set; }
    public int MonsterCharacterId { get; set; }
    public int MonsterId { get; set; }
    public float MoveSpeed { get; set; }
    public string Name { get; set; }
    public float Scale { get; set; }
    public float VisibilityDistance { get; set; }
    public Vector3 Position { get; set; }
    public float RotationY { get; set; }
    public int MonsterSkillId { get; set; }
    public int InstanceType { get; set; }
    
    /// <summary>
    /// Overwrites nearly every field from a new packet, including health without the decrease-only
    /// rule. RotationY and InstanceType keep their earlier values, so rotation changes only through
    /// UpdateRotation.
    /// </summary>
    public void UpdateMob(ClientCommon.PacketData.PDMonsterInstance monsterInstance)
    {
        AttackRange = monsterInstance.attackRange;
        AttackSpeed = monsterInstance.attackSpeed;
        HitRange = monsterInstance.hitRange;
        m_nHp = monsterInstance.hp;
        HpBar = monsterInstance.hp;
        HpRecovery = monsterInstance.hpRecovery;
        InstanceId = monsterInstance.instanceId;
        Level = monsterInstance.level;
        MaxHP = monsterInstance.maxHP;
        MonsterCharacterId = monsterInstance.monsterCharacterId;
        MonsterId = monsterInstance.monsterId;
        MoveSpeed = monsterInstance.moveSpeed;
        Name = Config.instance.Dic[monsterInstance.nameKey];
        Scale = monsterInstance.scale;
        VisibilityDistance = monsterInstance.visibilityDistance;
        Position = new Vector3( monsterInstance.position.x, monsterInstance.position.y, monsterInstance.position.z);
        MonsterSkillId = monsterInstance.skillId;
    }
    public void UpdatePosition(Vector3 position)
    {
        Position = position;
    }
    public void UpdateRotation(float rotationY)
    {
        RotationY = rotationY;
    }
    public bool CanCreateUser(Vector3 position)
    {
        // Compares the squared distance with 40 squared (1600) to avoid a square root. A point 30
        // units away on both x and z gives 1800 and returns false; 20 and 20 gives 800 and returns
        // true.
        if (Vector3.SqrMagnitude(position - Position) < Mathf.Pow(40f, 2f)) // 두 점 사이의 거리 비교
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Sets health directly without the Hp setter, so it can raise the value as well as lower it.
    /// </summary>
    public void UpdateHp(int nHp)
    {
        m_nHp = nHp;
    }
}
