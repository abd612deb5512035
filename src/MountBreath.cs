/*
 * Tracks a mount breath's progress as a tier and a level within that tier. Tiers are found in
 * MountBreathTierList by Tier, and levels are found in the current tier's list by Level. The
 * "next" lookups add 1 to the tier or the level. Name is read from Config.instance.Dic by NameKey
 * at construction.
 */
using System.Collections.Generic;

/// <summary>
/// 탈것 숨결: 티어와 단계별 속성, 현재 티어/단계
/// </summary>
public class MountBreath
{
    public MountBreath(int breathId, string nameKey, int requiredMountTier)
    {
        BreathId = breathId;
        NameKey = nameKey;
        Name = Config.instance.Dic[NameKey];
        RequiredMountTier = requiredMountTier;
    }

    public int BreathId { get; set; }
    public int CurrentLevel { get; set; }
    public int CurrentTier { get; set; }
    /// <summary>
    /// Also true when the current tier is not found, because GetNextMountBreathLevel then returns
    /// null.
    /// </summary>
    public bool IsLastLevel { get { return GetNextMountBreathLevel() == null; } }
    public bool IsLastTier { get { return GetNextMountBreathTier() == null; } }
    public List<MountBreathTier> MountBreathTierList { get; set; } = new List<MountBreathTier>();
    public string Name { get; set; }
    public string NameKey { get; set; }
    public int RequiredMountTier { get; set; }

    public MountBreathTier GetCurrentMountBreathTier()
    {
        return MountBreathTierList.Find(a => a.Tier == CurrentTier);
    }

    public MountBreathTier GetNextMountBreathTier()
    {
        return MountBreathTierList.Find(a => a.Tier == CurrentTier + 1);
    }

    /// <summary>
    /// 현재 단계. 아직 강화하지 않았으면 null.
    /// </summary>
    public MountBreathTierLevel GetCurrentMountBreathLevel()
    {
        MountBreathTier tier = GetCurrentMountBreathTier();
        // An unknown tier, or a level that is not in that tier's list, both give null.
        return tier == null ? null : tier.MountBreathTierLevelList.Find(a => a.Level == CurrentLevel);
    }

    /// <summary>
    /// 현재 티어의 다음 단계. 마지막 단계면 null.
    /// </summary>
    public MountBreathTierLevel GetNextMountBreathLevel()
    {
        MountBreathTier tier = GetCurrentMountBreathTier();
        // Only searches the current tier. Moving on to the next tier is checked separately through
        // IsLastTier and GetNextMountBreathTier.
        return tier == null ? null : tier.MountBreathTierLevelList.Find(a => a.Level == CurrentLevel + 1);
    }
}
