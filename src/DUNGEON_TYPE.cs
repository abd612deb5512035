/// <summary>
/// Dungeon type values, as the game code names them.
/// </summary>
public enum DUNGEON_TYPE
{
    CURSED_DOCK,
    FALLEN_CITY,
    SECRET_CHAMBER,
}
