/// <summary>
/// Game model: field of honor ranking reward item, with the members its users read.
/// </summary>
public class FieldOfHonorRankingRewardItem
{
    public FieldOfHonorRankingRewardItem(int nMinRank, int nMaxRank, int itemId, int itemCount)
    {
        MinRank = nMinRank;
        MaxRank = nMaxRank;
        ItemId = itemId;
        ItemCount = itemCount;
    }

    public int ItemCount { get; set; }
    public int ItemId { get; set; }
    public int MaxRank { get; set; }
    public int MinRank { get; set; }
}
