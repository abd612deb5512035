/// <summary>
/// A reward the dungeon may give for the final stage cleared, optionally only on advanced clears.
/// </summary>
public class AnkouTombAvailableReward
{
    /// <summary>
    /// 안코무덤 티어 단계별 보상 아이템
    /// </summary>
    /// <param name="nTradition">최종 격파한 문전 단계</param>
    /// <param name="nRewardNo">상자 번호</param>
    /// <param name="nItemId">보상 아이템 ID</param>
    /// <param name="isAdvanced">보상받기위해 고급으로 격파해야하는지 여부</param>
    public AnkouTombAvailableReward(int nTradition, int nRewardNo, int nItemId, bool isAdvanced)
    {
        Tradition = nTradition;
        RewardNo = nRewardNo;
        ItemId = nItemId;
        IsAdvanced = isAdvanced;
    }

    /// <summary>
    /// 최종 격파한 문전 단계(Read Only)
    /// </summary>
    public int Tradition { get; private set; }

    /// <summary>
    /// 상자 번호(Read Only)
    /// </summary>
    public int RewardNo { get; private set; }

    /// <summary>
    /// 보상 아이템 ID(Read Only)
    /// </summary>
    public int ItemId { get; private set; }

    /// <summary>
    /// 보상받기위해 고급으로 격파해야하는지 여부(Read Only)
    /// </summary>
    public bool IsAdvanced { get; private set; }
}
