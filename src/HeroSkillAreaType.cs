/// <summary>
/// Skill area types: 1 the sector (radius and angle), 3 the rectangle (width and height), as the monster skills and
/// the character monitor number them. Circular keeps its declaration-order value.
/// </summary>
public enum HeroSkillAreaType
{
    Circular = 0,
    Sector = 1,
    Rectangle = 3,
}
