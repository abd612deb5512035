/// <summary>
/// Egear slot id values, as the game code names them.
/// </summary>
public enum EGearSlotId
{
    Bracelet4,
}
