/// <summary>
/// Game model: essence exchange round reward entry, with the members its users read.
/// </summary>
public class EssenceExchangeRoundRewardEntry
{
    public EssenceExchangeRoundRewardEntry(int nContinentId, int nRound, int entryNo, int itemId, int count, bool owned)
    {
        ContinentId = nContinentId;
        Round = nRound;
        EntryNo = entryNo;
        ItemId = itemId;
        Count = count;
        Owned = owned;
    }

    public int ContinentId { get; set; }
    public int Count { get; set; }
    public int EntryNo { get; set; }
    public int ItemId { get; set; }
    public bool Owned { get; set; }
    public int Round { get; set; }
}
