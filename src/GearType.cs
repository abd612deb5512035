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

    // 장비 종류 ID (GearTypeId)
    public const int WeaponRightSword = 1;
    public const int WeaponBothSword = 2;
    public const int WeaponRightBow = 3;
    public const int WeaponRightStaff = 4;
    public const int WeaponRightDistortion = 5;
    public const int WeaponLeft = 6;
    public const int Shield = 7;
    public const int Armor = 8;
    public const int Helm = 9;
    public const int Glove = 10;
    public const int Boots = 11;
    public const int Necklace = 12;
    public const int Ring = 13;
    public const int Watch = 14;
    public const int RELIC = 15;

    public int GearTypeId { get; private set; }
    public int Category { get; private set; }
    public string Name { get; private set; }
    public string NameKey { get; private set; }
    public int AttrEnchantMaterialItemId { get; private set; }
    public bool AttrEnchantEnabled { get; private set; }
    public bool RuneEnchantEnabled { get; private set; }
}
