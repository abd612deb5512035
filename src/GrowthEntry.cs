/// <summary>
/// Describes one growth entry by id, a localized description and an advanced-entry flag, followed
/// by properties named after hero, gear, VIP and achievement levels.
/// </summary>
public class GrowthEntry
{
    public GrowthEntry(int nEntryId, string sDescription, string sDescriptionKey, bool bIsAdvancedEntry)
    {
        EntryId = nEntryId;
        Description = sDescription;
        DescriptionKey = sDescriptionKey;
        // Replaces sDescription with the text found under sDescriptionKey, so that argument has no
        // lasting effect.
        Description = Config.instance.Dic[sDescriptionKey];
        isAdvancedEntry = bIsAdvancedEntry;
    }

    public int EntryId { get; private set; }
    public string Description { get; private set; }
    public string DescriptionKey { get; private set; }
    public bool isAdvancedEntry { get; private set; }
    /// <summary>
    /// The constructor sets none of the properties from here through EquippedGearTierAverageMax,
    /// and no member of the class assigns them, so they stay 0.
    /// </summary>
    public int RequiredHeroLevel { get; private set; }
    public int EquippedGearEnchantLevelAverageMax { get; private set; }
    public int EquippedGearElementalLevelMax { get; private set; }
    public int EquippedGearRuneGradeMax { get; private set; }
    public int VipLevel { get; private set; }
    public int FameId { get; private set; }
    public int AchieveId { get; private set; }
    public int HeroSkillLevelAverage { get; private set; }
    public int Tradition { get; private set; }
    public int EquippedGearTierAverageMax { get; private set; }
}
