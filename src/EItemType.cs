/// <summary>
/// Eitem type values, as the game code names them.
/// </summary>
public enum EItemType
{
    Charm,
    Consumable,
    Equippable,
}
