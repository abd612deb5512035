/// <summary>
/// Gold dungeon monster state values, as the game code names them.
/// </summary>
public enum GoldDungeonMonsterState
{
    Move,
}
