using System.Collections.Generic;

/// <summary>
/// One cumulative-spend tier: spending ConsumeDia unlocks its rewards, and IsRewarded records
/// whether they were claimed.
/// </summary>
public class AccumulateConsumeEntry
{
    public AccumulateConsumeEntry(int nEntryId, int nConsumeDia)
    {
        EntryId = nEntryId;
        ConsumeDia = nConsumeDia;
        IsRewarded = false;
        // Starts empty and is filled by the loader after construction, so it is never null.
        AccumulateConsumeEntryRewardList = new List<AccumulateConsumeEntryReward>();
    }

    /// <summary>
    /// 누적 소비 EntryId(Read Only)
    /// </summary>
    public int EntryId { get; private set; }

    /// <summary>
    /// 소비 개수(Read Only)
    /// </summary>
    public int ConsumeDia { get; private set; }

    /// <summary>
    /// 수령 여부(Read Only)
    /// </summary>
    public bool IsRewarded { get; set; }

    /// <summary>
    /// 누적 소비 보상 리스트(Read Only)
    /// </summary>
    public List<AccumulateConsumeEntryReward> AccumulateConsumeEntryRewardList { get; private set; }
}
