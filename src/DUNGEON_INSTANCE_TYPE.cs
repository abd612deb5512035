/// <summary>
/// Dungeon instance type values, as the game code names them.
/// </summary>
public enum DUNGEON_INSTANCE_TYPE
{
    BOSS_MONSTER,
}
