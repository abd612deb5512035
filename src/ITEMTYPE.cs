/// <summary>
/// Itemtype values, as the game code names them.
/// </summary>
public enum ITEMTYPE
{
    SHININGORIC,
}
