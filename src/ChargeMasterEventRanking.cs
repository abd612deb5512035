using System.Collections.Generic;

/// <summary>
/// Game model: charge master event ranking, with the members its users read.
/// </summary>
public class ChargeMasterEventRanking
{
    public ChargeMasterEventRanking(int ranking, int minChargeUnOwnDia)
    {
        Ranking = ranking;
        MinChargeUnOwnDia = minChargeUnOwnDia;
    }

    public List<ChargeMasterEventRankingReward> ChargeMasterEventRankingRewardList { get; set; } = new List<ChargeMasterEventRankingReward>();
    public bool IsRewarded { get; set; }
    public int MinChargeUnOwnDia { get; set; }
    public int Ranking { get; set; }
}
