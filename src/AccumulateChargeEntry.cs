using System.Collections.Generic;

/// <summary>
/// One cumulative-charge tier: reaching ChargeDia unlocks the rewards in
/// AccumulateChargeEntryRewardList, and IsRewarded records whether they were claimed.
/// </summary>
public class AccumulateChargeEntry
{

    public AccumulateChargeEntry(int nEntryId, int nChargeDia)
    {
        EntryId = nEntryId;
        ChargeDia = nChargeDia;
        // The list starts empty and is filled after construction, so callers may iterate it
        // without a null check.
        AccumulateChargeEntryRewardList = new List<AccumulateChargeEntryReward>();
        IsRewarded = false;
    }

    /// <summary>
    /// 누적 충전 EntryId(Read Only)
    /// </summary>
    public int EntryId { get; private set; }

    /// <summary>
    /// 충전 개수(Read Only)
    /// </summary>
    public int ChargeDia { get; private set; }

    /// <summary>
    /// 수령 여부(Read Only)
    /// </summary>
    public bool IsRewarded { get; set; }

    /// <summary>
    /// 누적정보 보상 리스트(Read Only)
    /// </summary>
    public List<AccumulateChargeEntryReward> AccumulateChargeEntryRewardList { get; private set; }
}
