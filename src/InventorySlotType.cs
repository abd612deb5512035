/// <summary>
/// Inventory slot type codes (ints compared with the values the server and the tables carry): gear slots 1, item
/// slots 2 (Constants.INVENTORYSLOT_ITEM_GEAR, INVENTORYSLOT_ITEM_CONSUMABLE).
/// </summary>
public static class InventorySlotType
{
    public const int HeroGear = 1;
    public const int HeroItem = 2;
}
