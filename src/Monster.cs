/*
 * Holds one monster's stats and skill data as plain properties set from the constructor's
 * arguments. The display name is replaced by the entry for NameKey in Config.instance.Dic.
 * MonsterSkill is looked up in MonsterSkillList by MonsterSkillId each time it is read.
 */
using System.Collections.Generic;

/// <summary>
/// Game model: monster, with the members its users read.
/// </summary>
public class Monster
{
    public Monster(int monsterId, int level, float scale, int monsterCharacterId, string name, string nameKey, int maxHp, int hpRecovery, int physicalOffense, int magicalOffense, int physicalDefense, int magicalDefense, int accuracy, int dodge, int critical, int block, float attackSpeed, float moveSpeed, float attackRange, float hitRange, int hpPerHit, int addDamage, int damageReduction, int damageReflex, int elemental, int elementalLevel, float visibilityDistance, int monsterSkillId, int knockBackImmune, float activityRange)
    {
        MonsterId = monsterId;
        Level = level;
        Scale = scale;
        MonsterCharacterId = monsterCharacterId;
        Name = name;
        NameKey = nameKey;
        // The name argument is overwritten right away, so Name always ends up as the Dic entry for
        // NameKey.
        Name = Config.instance.Dic[NameKey];
        MaxHp = maxHp;
        HpRecovery = hpRecovery;
        PhysicalOffense = physicalOffense;
        MagicalOffense = magicalOffense;
        PhysicalDefense = physicalDefense;
        MagicalDefense = magicalDefense;
        Accuracy = accuracy;
        Dodge = dodge;
        Critical = critical;
        Block = block;
        AttackSpeed = attackSpeed;
        MoveSpeed = moveSpeed;
        AttackRange = attackRange;
        HitRange = hitRange;
        HpPerHit = hpPerHit;
        AddDamage = addDamage;
        DamageReduction = damageReduction;
        DamageReflex = damageReflex;
        Elemental = elemental;
        ElementalLevel = elementalLevel;
        VisibilityDistance = visibilityDistance;
        MonsterSkillId = monsterSkillId;
        // Stored as a flag: any non-zero value, such as 1 or -1, means the monster is immune.
        KnockBackImmune = knockBackImmune != 0;
        ActivityRange = activityRange;
    }

    public int Accuracy { get; set; }
    public float ActivityRange { get; set; }
    public int AddDamage { get; set; }
    public float AttackRange { get; set; }
    public float AttackSpeed { get; set; }
    public int Block { get; set; }
    public int Critical { get; set; }
    public int DamageReduction { get; set; }
    public int DamageReflex { get; set; }
    public int Dodge { get; set; }
    public int Elemental { get; set; }
    public int ElementalLevel { get; set; }
    public float HitRange { get; set; }
    public int HpPerHit { get; set; }
    public int HpRecovery { get; set; }
    public bool KnockBackImmune { get; set; }
    public int Level { get; set; }
    public int MagicalDefense { get; set; }
    public int MagicalOffense { get; set; }
    public int MaxHp { get; set; }
    public int MonsterCharacterId { get; set; }
    public int MonsterId { get; set; }
    /// <summary>
    /// Searched on every read; this returns null when no listed skill has MonsterSkillId, including
    /// while the list is still empty.
    /// </summary>
    public MonsterSkill MonsterSkill { get { return MonsterSkillList.Find(a => a.MonsterSkillId == MonsterSkillId); } }
    public int MonsterSkillId { get; set; }
    /// <summary>
    /// The constructor does not fill this list, so skills must be added after construction before
    /// MonsterSkill can find anything.
    /// </summary>
    public List<MonsterSkill> MonsterSkillList { get; set; } = new List<MonsterSkill>();
    public float MoveSpeed { get; set; }
    public string Name { get; set; }
    public string NameKey { get; set; }
    public int PhysicalDefense { get; set; }
    public int PhysicalOffense { get; set; }
    public float Scale { get; set; }
    public float VisibilityDistance { get; set; }
}
