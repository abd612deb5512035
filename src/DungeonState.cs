/// <summary>
/// Dungeon state values, as the game code names them.
/// </summary>
public enum DungeonState
{
    Boss,
    Clear,
    Playing,
}
