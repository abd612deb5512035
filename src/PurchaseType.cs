/// <summary>
/// Purchase type values, as the game code names them.
/// </summary>
public enum PurchaseType
{
    LuxuryGoods,
}
