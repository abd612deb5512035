/// <summary>
/// Enum item rank values, as the game code names them.
/// </summary>
public enum EnumItemRank
{
    AWAKEN,
    COMMON,
    CRAZY,
    EPIC,
    MYTH,
    ORIGIN,
    PARAGON,
    PERFECT,
    RARE,
}
