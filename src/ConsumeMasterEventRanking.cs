using System.Collections.Generic;

/// <summary>
/// Game model: consume master event ranking, with the members its users read.
/// </summary>
public class ConsumeMasterEventRanking
{
    public ConsumeMasterEventRanking(int ranking, int minConsumeUnOwnDia)
    {
        Ranking = ranking;
        MinComsumeUnOwnDia = minConsumeUnOwnDia;
    }

    public List<ConsumeMasterEventRankingReward> ConsumeMasterEventRankingRewardList { get; set; } = new List<ConsumeMasterEventRankingReward>();
    public bool IsRewarded { get; set; }
    public int MinComsumeUnOwnDia { get; set; }
    public int Ranking { get; set; }
}
