/// <summary>
/// Game model: pattern, with the members its users read.
/// </summary>
public class Pattern
{
    public Pattern(int patternId, string name, string nameKey, string description, string descriptionKey, float lootingRange, int duration, int grade)
    {
        PatternId = patternId;
        Name = name;
        NameKey = nameKey;
        // The name argument is replaced by Config.instance.Dic's entry for NameKey, so NameKey
        // must be assigned first and the passed name is not kept.
        Name = Config.instance.Dic[NameKey];
        Description = description;
        DescriptionKey = descriptionKey;
        // Description is replaced in the same way, by the entry for DescriptionKey.
        Description = Config.instance.Dic[DescriptionKey];
        LootingRange = lootingRange;
        Duration = duration;
        Grade = grade;
    }

    public string Description { get; set; }
    public string DescriptionKey { get; set; }
    public int Duration { get; set; }
    public int Grade { get; set; }
    /// <summary>
    /// LootingRange is the only float value here; Duration and Grade are whole numbers.
    /// </summary>
    public float LootingRange { get; set; }
    public string Name { get; set; }
    public string NameKey { get; set; }
    public int PatternId { get; set; }
}
