/// <summary>
/// Game model: essence exchange round entry, with the members its users read.
/// </summary>
public class EssenceExchangeRoundEntry
{
    public EssenceExchangeRoundEntry(int nContinentId, int nRound, int monsterCharacterId, int essenceItemId, int essenceCount, int itemId, int count, bool owned, string nameKey)
    {
        ContinentId = nContinentId;
        Round = nRound;
        MonsterCharacterId = monsterCharacterId;
        EssenceItemId = essenceItemId;
        EssenceCount = essenceCount;
        ItemId = itemId;
        Count = count;
        Owned = owned;
        NameKey = nameKey;
        // Name is looked up once, at construction. Later changes to NameKey do not update it.
        Name = Config.instance.Dic[NameKey];
    }

    public int ContinentId { get; set; }
    public int Count { get; set; }
    /// <summary>
    /// EssenceExchangeRound.IsNoticeMark compares this with the character's count of EssenceItemId.
    /// For example, 10 needed and 12 held lights the mark while Received is false.
    /// </summary>
    public int EssenceCount { get; set; }
    public int EssenceItemId { get; set; }
    /// <summary>
    /// Searches Config.instance.ItemList on every read. List.Find gives the default value when no
    /// item has this ItemId.
    /// </summary>
    public Item Item { get { return Config.instance.ItemList.Find(a => a.ItemId == ItemId); } }
    public int ItemId { get; set; }
    public int MonsterCharacterId { get; set; }
    public string Name { get; set; }
    public string NameKey { get; set; }
    public bool Owned { get; set; }
    /// <summary>
    /// Not set by the constructor, so it starts as false.
    /// </summary>
    public bool Received { get; set; }
    public int Round { get; set; }
    public int UseEssenceCount { get; set; }
}
