/// <summary>
/// Inventory slot item type values, as the game code names them.
/// </summary>
public enum INVENTORY_SLOT_ITEM_TYPE
{
    GEAR,
}
