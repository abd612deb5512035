/// <summary>
/// Inventory item type values, as the game code names them: gear slots are 1, item slots 2.
/// </summary>
public enum InventoryItemType
{
    None = 0,
    Consumables = 2,
    Eq = 1,
    Equip = 1,
    Gear = 1,
    Item = 2,
}
