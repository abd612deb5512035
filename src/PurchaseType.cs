/// <summary>
/// Purchase type values, as the game code names them: the luxury goods store is StoreList[1], the list the luxury
/// shop popup builds its title and tabs from (StoreList[0] is the variety store).
/// </summary>
public enum PurchaseType
{
    LuxuryGoods = 1,
}
