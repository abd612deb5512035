/// <summary>
/// Defines one grade with a display name, a maximum gear attribute enchant level and a rune enchant
/// flag.
/// </summary>
public class Grade
{
    public Grade(int nGradeId, string sName, string sNameKey, int nMaxGearAttrEnchantLevel, bool bRuneEnchantEnabled)
    {
        GradeId = nGradeId;
        Name = sName;
        NameKey = sNameKey;
        MaxGearAttrEnchantLevel = nMaxGearAttrEnchantLevel;
        RuneEnchantEnabled = bRuneEnchantEnabled;

        // Overwrites the sName argument with the text found under NameKey, so only the key decides
        // the stored name.
        Name = Config.instance.Dic[NameKey];
    }

    public int GradeId { get; private set; }
    public string Name { get; private set; }
    public string NameKey { get; private set; }
    public int MaxGearAttrEnchantLevel { get; private set; }
    public bool RuneEnchantEnabled { get; private set; }
}
