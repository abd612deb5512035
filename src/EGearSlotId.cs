/// <summary>
/// Gear slot ids under the reward popup's name: its "empty slot shows an up arrow" test excepts slot 7, as the same
/// test in DungeonUI and PopupCharacterControl does.
/// </summary>
public enum EGearSlotId
{
    Bracelet4 = 7,
}
