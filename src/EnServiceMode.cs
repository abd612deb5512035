/// <summary>
/// En service mode values, as the game code names them.
/// </summary>
public enum EnServiceMode
{
    Calraro,
    Gala,
}
