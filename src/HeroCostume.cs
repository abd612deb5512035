/// <summary>
/// Represents a costume the hero owns. Its Costume definition is resolved at construction, and
/// level data is read from it.
/// </summary>
public class HeroCostume
{
    public HeroCostume(int nCostumeId, int nLevel)
    {
        CostumeId = nCostumeId;
        Level = nLevel;
        // CostumeId must be assigned before this search, because the delegate reads the property.
        // Costume stays null if no definition matches.
        this.Costume = Config.instance.CostumeList.Find(delegate(Costume a) { return a.CostumeId == CostumeId; });
    }
    public int CostumeId { get; private set; }
    public int Level { get; set; }
    public Costume Costume { get; private set; }
    /// <summary>
    /// Looks up the level passed in, not the stored Level. Costume must be non-null.
    /// </summary>
    public CostumeLevel GetCostumeLevel(int nLevel)
    {
        return this.Costume.CostumeLevelList.Find(delegate(CostumeLevel a) { return a.Level == nLevel; });
    }
}
