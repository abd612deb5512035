/// <summary>
/// Inventory slot item types: gear slots carry 1 (Constants.INVENTORYSLOT_ITEM_GEAR).
/// </summary>
public enum INVENTORY_SLOT_ITEM_TYPE
{
    GEAR = 1,
}
