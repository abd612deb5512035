/// <summary>
/// One reward of a lucky bag event: the bag count required, a type, an item and its count, how many
/// times it can be exchanged, and a sort order. Everything is fixed except RewardCount, which
/// starts at zero and is updated by callers.
/// </summary>
public class LuckyBagEventRewardEntry
{
    public LuckyBagEventRewardEntry(int nEntryId, int nRequiredLuckyBagCount, int nType, int nItemId, int nItemCount, int nExchangeableCount, int nSortNo)
    {
        EntryId = nEntryId;
        RequiredLuckyBagCount = nRequiredLuckyBagCount;
        Type = nType;
        ItemId = nItemId;
        ItemCount = nItemCount;
        ExchangeableCount = nExchangeableCount;
        SortNo = nSortNo;
        RewardCount = 0;
    }
    public int EntryId { get; private set; }
    public int RequiredLuckyBagCount { get; private set; }
    public int Type { get; private set; }
    public int ItemId { get; private set; }
    public int ItemCount { get; private set; }
    public int ExchangeableCount { get; private set; }
    public int RewardCount { get; set; }
    public int SortNo { get; private set; }
}
