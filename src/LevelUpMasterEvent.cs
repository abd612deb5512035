/*
 * Holds level-up master event data: each entry has a hero level requirement, a limit count and a
 * reward flag, plus a list of reward lines that share its entry id. Entries start unrewarded with
 * an empty reward list, and callers fill that list after construction.
 */
using System.Collections.Generic;

public class LevelUpMasterEventEntry
{
    public LevelUpMasterEventEntry(int nEntryId, int nRequiredHeroLevel, int nLimitCount)
    {
        EntryId = nEntryId;
        RequiredHeroLevel = nRequiredHeroLevel;
        LimitCount = nLimitCount;
        // Starts false and has a public setter, so callers change it later.
        IsRewarded = false;
        LevelUpMasterEventEntryRewardList = new List<LevelUpMasterEventEntryReward>();
    }
    public int EntryId { get; private set; }
    public int RequiredHeroLevel { get; private set; }
    public int LimitCount { get; private set; }
    public bool IsRewarded { get; set; }
    public List<LevelUpMasterEventEntryReward> LevelUpMasterEventEntryRewardList { get; private set; }
}

public class LevelUpMasterEventEntryReward
{
    public LevelUpMasterEventEntryReward(int nEntryId, int nRewardNo, int nItemId, int nCount)
    {
        EntryId = nEntryId;
        RewardNo = nRewardNo;
        ItemId = nItemId;
        Count = nCount;
    }
    public int EntryId { get; private set; }
    public int RewardNo { get; private set; }
    public int ItemId { get; private set; }
    public int Count { get; private set; }
}
