/// <summary>
/// Monster skill type values, as the game code names them.
/// </summary>
public enum MonsterSkillType
{
    PROJECTILE,
}
