/// <summary>
/// Monster instance type values, as the game code names them.
/// </summary>
public enum MonsterInstanceType
{
    Summoned,
}
