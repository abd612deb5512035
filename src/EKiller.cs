/// <summary>
/// Ekiller values, as the game code names them.
/// </summary>
public enum EKiller
{
    Player,
}
