/// <summary>
/// Inventory type values, as the game code names them.
/// </summary>
public enum InventoryType
{
    Gear,
    Hero,
    Item,
    Pet,
}
