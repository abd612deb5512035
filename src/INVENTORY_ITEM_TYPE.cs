/// <summary>
/// Inventory item type values, as the game code names them.
/// </summary>
public enum INVENTORY_ITEM_TYPE
{
    NONE = 0,
    CostumeHeroGear,
}
