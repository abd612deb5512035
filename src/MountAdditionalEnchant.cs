/*
 * Tracks progress through a mount's additional enchant entries, whose ids the code treats as
 * consecutive from 1. CurrentEntry is the last entry completed. The next entry is the one with id
 * CurrentEntry + 1. Progress is CurrentEntry as a share of the entry count.
 */
using System.Collections.Generic;

/// <summary>
/// 탈것 추가 강화: 항목을 차례로 강화한다.
/// </summary>
public class MountAdditionalEnchant
{
    public MountAdditionalEnchant(int enchantId, string nameKey, int requiredMountTier)
    {
        EnchantId = enchantId;
        NameKey = nameKey;
        RequiredMountTier = requiredMountTier;
    }

    /// <summary>
    /// 마지막으로 강화한 항목 ID (0 = 아직 없음)
    /// </summary>
    public int CurrentEntry { get; set; }
    public int EnchantId { get; set; }
    /// <summary>
    /// Also true when the list is empty, since no next entry can be found.
    /// </summary>
    public bool IsLastEntry { get { return GetNextMountAdditionalEnchantEntry() == null; } }
    public List<MountAdditionalEnchantEntry> MountAdditionalEnchantEntryList { get; set; } = new List<MountAdditionalEnchantEntry>();
    public string NameKey { get; set; }
    public int RequiredMountTier { get; set; }

    public MountAdditionalEnchantEntry GetCurrentMountAdditionalEnchantEntry()
    {
        return MountAdditionalEnchantEntryList.Find(a => a.EntryId == CurrentEntry);
    }

    public MountAdditionalEnchantEntry GetNextMountAdditionalEnchantEntry()
    {
        return MountAdditionalEnchantEntryList.Find(a => a.EntryId == CurrentEntry + 1);
    }

    /// <summary>
    /// 강화 진행률 (%)
    /// </summary>
    public float GetPercentage()
    {
        if (MountAdditionalEnchantEntryList.Count == 0)
            return 0;
        // For example, 3 of 12 entries done gives 25; the 100f makes this a float division.
        return CurrentEntry * 100f / MountAdditionalEnchantEntryList.Count;
    }
}
