/// <summary>
/// Gear slot ids, the server's slot numbers that SwitchEquipment is called with: 6 weapon, 7 shield, 8 head,
/// 9 chest, 10 hands, 11 legs (SwitchEquipment.Init and GetMeshObject). Hat, suits and broom are costume and
/// mount parts with no server slot; their numbers are guesses past the pendant's slot 12.
/// </summary>
public enum GearSlotId
{
    Weapon = 6,
    Shield = 7,
    Head = 8,
    Chest = 9,
    Hands = 10,
    Legs = 11,
    Hat = 13,
    Suits = 14,
    Broom = 15,
}
