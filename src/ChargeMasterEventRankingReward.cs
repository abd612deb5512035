/// <summary>
/// Game model: charge master event ranking reward, with the members its users read.
/// </summary>
public class ChargeMasterEventRankingReward
{
    public ChargeMasterEventRankingReward(int nRanking, int rewardNo, int itemId, int count)
    {
        Ranking = nRanking;
        RewardNo = rewardNo;
        ItemId = itemId;
        Count = count;
    }

    public int Count { get; set; }
    public int ItemId { get; set; }
    public int Ranking { get; set; }
    public int RewardNo { get; set; }
}
