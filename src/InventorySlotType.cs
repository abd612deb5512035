/// <summary>
/// Inventory slot type codes (ints compared with the values the server and the tables carry).
/// </summary>
public static class InventorySlotType
{
    public const int HeroGear = 0;
    public const int HeroItem = 1;
}
