/// <summary>
/// Inventory type values as the exchange popup's sell page uses them: its inventory dropdown index (0 the hero's bag,
/// which arranges as inventory 3; 1 the pets), and a bag slot's type (1 gear, 2 item).
/// </summary>
public enum InventoryType
{
    Hero = 0,
    Pet = 1,
    Gear = 1,
    Item = 2,
}
