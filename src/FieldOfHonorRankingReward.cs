using System.Collections.Generic;

/// <summary>
/// Game model: field of honor ranking reward, with the members its users read.
/// </summary>
public class FieldOfHonorRankingReward
{
    public FieldOfHonorRankingReward(int minRank, int maxRank, int exp)
    {
        MinRank = minRank;
        MaxRank = maxRank;
        Exp = exp;
    }

    public int Exp { get; set; }
    public List<FieldOfHonorRankingRewardItem> FieldOfHonorRankingRewardItemList { get; set; } = new List<FieldOfHonorRankingRewardItem>();
    public int MaxRank { get; set; }
    public int MinRank { get; set; }
}
