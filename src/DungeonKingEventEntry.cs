/// <summary>
/// Game model: dungeon king event entry, with the members its users read.
/// </summary>
public class DungeonKingEventEntry
{
    public DungeonKingEventEntry(int entryId, int requiredClearCount, int itemId, int itemCount)
    {
        EntryId = entryId;
        RequiredClearCount = requiredClearCount;
        ItemId = itemId;
        ItemCount = itemCount;
    }

    public int EntryId { get; set; }
    public bool IsRewarded { get; set; }
    public int ItemCount { get; set; }
    public int ItemId { get; set; }
    public int RequiredClearCount { get; set; }
}
