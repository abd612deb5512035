/// <summary>
/// Hero skill area type values, as the game code names them.
/// </summary>
public enum HeroSkillAreaType
{
    Circular,
    Rectangle,
    Sector,
}
