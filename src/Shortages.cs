/// <summary>
/// Shortages values, as the game code names them.
/// </summary>
public enum Shortages
{
    NotEnoughResource,
    ShortageOwnResource1,
}
