/// <summary>
/// One item line of a spend tier's reward box, linked back to its tier by EntryId.
/// </summary>
public class AccumulateConsumeEntryReward
{

    public AccumulateConsumeEntryReward(int nEntryId, int nRewardNo, int nItemId, int nCount)
    {
        EntryId = nEntryId;
        RewardNo = nRewardNo;
        ItemId = nItemId;
        Count = nCount;
    }

    /// <summary>
    /// 누적 소비 정보 EntryId(Read Only)
    /// </summary>
    public int EntryId { get; private set; }

    /// <summary>
    /// 보상상자 번호(Read Only)
    /// </summary>
    public int RewardNo { get; private set; }

    /// <summary>
    /// 아이템 ID(Read Only)
    /// </summary>
    public int ItemId { get; private set; }

    /// <summary>
    /// 개수(Read Only)
    /// </summary>
    public int Count { get; private set; }

}
