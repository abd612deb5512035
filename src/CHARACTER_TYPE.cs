/// <summary>
/// Character type values, as the game code names them.
/// </summary>
public enum CHARACTER_TYPE
{
    AGGRESSIVE_BOSS,
    AGGRESSIVE_MONSTER,
}
