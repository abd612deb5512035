/// <summary>
/// En buff type values, as the game code names them.
/// </summary>
public enum EnBuffType
{
    Normal,
    Skill,
    UltimateSkill,
}
