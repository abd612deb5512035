/// <summary>
/// Use count type values, as the game code names them.
/// </summary>
public enum UseCountType
{
    None = 0,
    All,
    One,
}
