/// <summary>
/// Object skill type values, as the game code names them.
/// </summary>
public enum ObjectSkillType
{
    Melee,
    Projectile,
}
