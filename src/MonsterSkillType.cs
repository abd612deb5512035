/// <summary>
/// Skill types: 1 hit at once (hitscan), 2 a projectile that flies forward (CMonsterObject, CPvpUserObject).
/// </summary>
public enum MonsterSkillType
{
    PROJECTILE = 2,
}
