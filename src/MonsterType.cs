/// <summary>
/// Monster type values, as the game code names them.
/// </summary>
public enum MonsterType
{
    DUNGEON_HARD,
}
