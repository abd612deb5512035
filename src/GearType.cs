/// <summary>
/// A gear type with its category and which enchants it allows.
/// </summary>
public class GearType
{
    public GearType(int nGearTypeId, int nCategory, string sName, string sNameKey, int nAttrEnchantMaterialItemId, bool bAttrEnchantEnabled, bool bRuneEnchantEnabled)
    {
        GearTypeId = nGearTypeId;
        Category = nCategory;
        Name = sName;
        NameKey = sNameKey;
        AttrEnchantMaterialItemId = nAttrEnchantMaterialItemId;
        AttrEnchantEnabled = bAttrEnchantEnabled;
        RuneEnchantEnabled = bRuneEnchantEnabled;

        // Replaces sName with the localized text for the key, so Name always comes from the text
        // table.
        Name = Config.instance.Dic[sNameKey];
    }

    public int GearTypeId { get; private set; }
    public int Category { get; private set; }
    public string Name { get; private set; }
    public string NameKey { get; private set; }
    public int AttrEnchantMaterialItemId { get; private set; }
    public bool AttrEnchantEnabled { get; private set; }
    public bool RuneEnchantEnabled { get; private set; }
}
