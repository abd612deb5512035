/// <summary>
/// Selling type values, as the game code names them.
/// </summary>
public enum SellingType
{
    Gear,
    Gold,
    Item,
    Pet,
}
