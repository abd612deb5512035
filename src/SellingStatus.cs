/// <summary>
/// Selling status values, as the game code names them.
/// </summary>
public enum SellingStatus
{
    Sold,
    Wating,
}
