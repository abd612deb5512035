/// <summary>
/// World position values, as the game code names them.
/// </summary>
public enum WorldPosition
{
    GoldDungeon,
}
