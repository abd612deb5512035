/// <summary>
/// Inventory item type values, as the game code names them.
/// </summary>
public enum InventoryItemType
{
    None = 0,
    Consumables,
    Eq,
    Equip,
    Gear,
    Item,
}
