/// <summary>
/// Skill anchor type codes (ints compared with the values the server and the tables carry).
/// </summary>
public static class SkillAnchorType
{
    public const int Caster = 0;
}
