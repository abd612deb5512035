/// <summary>
/// Gear slot id values, as the game code names them.
/// </summary>
public enum GearSlotId
{
    Broom,
    Chest,
    Hands,
    Hat,
    Head,
    Legs,
    Shield,
    Suits,
    Weapon,
}
