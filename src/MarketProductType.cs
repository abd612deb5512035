/// <summary>
/// Market product type values, as the game code names them.
/// </summary>
public enum MarketProductType
{
    Gear,
    Gold,
    Item,
    Pet,
}
