/// <summary>
/// Slot types of the essence-exchange replies' changed slots, the same field every other reply reads as 0 emptied,
/// 1 gear, 2 item (InventoryItemType): a used-up essence (marble) slot comes back emptied and is removed, an item
/// slot carries its new count.
/// </summary>
public enum HeroItemType
{
    Marble = 0,
    Gear = 1,
    Consume = 2,
}
