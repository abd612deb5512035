/// <summary>
/// Default gear values, as the game code names them.
/// </summary>
public enum DefaultGear
{
    Broomstick,
}
