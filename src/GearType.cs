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

    // 장비 종류 ID (GearTypeId, PopupAdvanceQuest.DisplayEquipmentImage): 무기는 보조 무기(201)와 드는 기사 101, 엘프 103,
    // 마법사 105와 혼자 드는 기사 102, 엘프 107, 마법사 106. 방어구는 301 머리, 302 몸통, 303 손, 304 다리.
    // Shield, Necklace, Ring, Watch, RELIC은 정해진 값이 없어 선언 순서 (Shield는 장비 ID의 천 자리, RELIC은 장착 슬롯 ID로 쓰인다)
    public const int WeaponRightSword = 103;
    public const int WeaponBothSword = 101;
    public const int WeaponRightBow = 107;
    public const int WeaponRightStaff = 105;
    public const int WeaponRightDistortion = 106;
    public const int WeaponLeft = 102;
    public const int Shield = 7;
    public const int Armor = 302;
    public const int Helm = 301;
    public const int Glove = 303;
    public const int Boots = 304;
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
