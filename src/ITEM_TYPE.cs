/// <summary>
/// Item type values, as the game code names them (item types in declaration order; GEAR is a slot type).
/// </summary>
public enum ITEM_TYPE
{
    CHARACTER_TICKET,
    EQUIPMENT,
    EQUIPMENT_TICKET,
    POWER_BAG,
    SELECTION_WEAPON,
    SHIMMERING_BOX_WO_KEY,
    SHIMMERING_BOX_W_KEY,
    SOUL_BAG,
    TREASURE_CHEST,
    UNKNOWN_BOX,
    VIP_BAG,
    WANDERERS_LOW_BOX,
    WANDERERS_MIDDLE_BOX,
    WANDERERS_TOP_BOX,
    // Compared with an inventory slot's type, where gear slots carry 1 (Constants.INVENTORYSLOT_ITEM_GEAR).
    GEAR = 1,
}
