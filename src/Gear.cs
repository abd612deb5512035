/*
 * Holds one gear's table row. The constructor stores the arguments, replaces Name and Description
 * with the Config.instance.Dic entries for their keys, and turns the integer TwoHand into a bool.
 * Values that depend on the gear type (slot, type name, enchant flags) are not stored: each read
 * searches Config.instance.GearTypeList again. The grade, disassembly and attribute-enchant lists
 * start empty and nothing here fills them; the Get methods search them by grade or level.
 * GearObject stays null until LoadGearObject runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 장비: 종류, 착용 조건, 등급별 스킬 단계와 분해 결과
/// </summary>
public class Gear
{
    public Gear(int gearId, string name, string nameKey, string description, string descriptionKey, int gearType, int heroId, int tier, int requiredHeroLevel, int twoHand, int attackMotionCount, float attackRange, int minSocketCount, int maxSocketCount, int nextTierGearId, int requiredStrength, int requiredAgility, int requiredIntelligence, int requiredStamina, bool isUltimateGear, int ultimateComposeResultGearId1, int ultimateComposeResultGearId2)
    {
        GearId = gearId;
        Name = name;
        NameKey = nameKey;
        // Overwrites the name argument stored just above, so the display name is always the Dic
        // entry for NameKey and the name argument never survives construction.
        Name = Config.instance.Dic[NameKey];
        Description = description;
        DescriptionKey = descriptionKey;
        // Same as the name: the description argument is replaced by the Dic entry for
        // DescriptionKey.
        Description = Config.instance.Dic[DescriptionKey];
        GearType = gearType;
        HeroId = heroId;
        Tier = tier;
        RequiredHeroLevel = requiredHeroLevel;
        // Any nonzero value counts as two-handed, e.g. 1 or 2 both give true and only 0 gives
        // false.
        TwoHand = twoHand != 0;
        AttackMotionCount = attackMotionCount;
        AttackRange = attackRange;
        MinSocketCount = minSocketCount;
        MaxSocketCount = maxSocketCount;
        NextTierGearId = nextTierGearId;
        RequiredStrength = requiredStrength;
        RequiredAgility = requiredAgility;
        RequiredIntelligence = requiredIntelligence;
        RequiredStamina = requiredStamina;
        IsUltimateGear = isUltimateGear;
        UltimateComposeResultGearId1 = ultimateComposeResultGearId1;
        UltimateComposeResultGearId2 = ultimateComposeResultGearId2;
    }

    public int AttackMotionCount { get; set; }
    public float AttackRange { get; set; }
    public bool AttrEnchantEnabled { get { return GearTypeData.AttrEnchantEnabled; } }
    /// <summary>
    /// 장비를 쓰는 영웅 (0 = 모든 영웅)
    /// </summary>
    public int CharacterId { get { return HeroId; } }
    public string CharacterName
    {
        get
        {
            // Matches the character on HeroId; when no character matches, the result is an empty
            // string rather than null.
            DefaultCharacter character = Config.instance.DefaultCharacterList.Find(a => a.CharacterId == HeroId);
            return character == null ? string.Empty : character.Name;
        }
    }
    public string Description { get; set; }
    public string DescriptionKey { get; set; }
    /// <summary>
    /// 장착 슬롯: 장비 종류의 분류(Category)
    /// </summary>
    public int EquippedSlotId { get { return GearTypeData.Category; } }
    public List<GearAttrEnchantLevelAttr> GearAttrEnchantLevelAttrList { get; set; } = new List<GearAttrEnchantLevelAttr>();
    public List<GearGradeDisassembleResult> GearGradeDisassembleResultList { get; set; } = new List<GearGradeDisassembleResult>();
    public List<GearGrade> GearGradeList { get; set; } = new List<GearGrade>();
    public int GearId { get; set; }
    public GameObject GearObject { get; set; }
    public int GearType { get; set; }
    public string GearTypeName { get { return GearTypeData.Name; } }

    /// <summary>
    /// Linear search of GearTypeList by GearType, repeated on every access by the four getters that
    /// read it (AttrEnchantEnabled, EquippedSlotId, GearTypeName, RuneEnchantEnabled).
    /// </summary>
    private GearType GearTypeData { get { return Config.instance.GearTypeList.Find(a => a.GearTypeId == GearType); } }
    public int HeroId { get; set; }
    public bool IsUltimateGear { get; set; }
    public int MaxSocketCount { get; set; }
    public int MinSocketCount { get; set; }
    public string Name { get; set; }
    public string NameKey { get; set; }
    public int NextTierGearId { get; set; }
    public int RequiredAgility { get; set; }
    public int RequiredHeroLevel { get; set; }
    public int RequiredIntelligence { get; set; }
    public int RequiredStamina { get; set; }
    public int RequiredStrength { get; set; }
    public bool RuneEnchantEnabled { get { return GearTypeData.RuneEnchantEnabled; } }
    public int Tier { get; set; }
    public bool TwoHand { get; set; }
    public int UltimateComposeResultGearId1 { get; set; }
    public int UltimateComposeResultGearId2 { get; set; }

    public GearGrade GetGearGrade(int nGrade)
    {
        // First entry whose Grade equals nGrade, or null when none does; the three methods below
        // call straight through on this result, so they need a grade that is in GearGradeList.
        return GearGradeList.Find(a => a.Grade == nGrade);
    }

    public float GetOffenseFactor(int nGrade, int nSkillDegree)
    {
        return GetGearGrade(nGrade).GetOffenseFactor(nSkillDegree);
    }

    public int GetSkillDegreeStep(int nGrade, int nSkillDegree)
    {
        return GetGearGrade(nGrade).GetSkillDegreeStep(nSkillDegree);
    }

    public GearSkillDegreeStep GetGearSkillDegreeStepByStep(int nGrade, int nStep)
    {
        return GetGearGrade(nGrade).GetGearSkillDegreeStepByStep(nStep);
    }

    /// <summary>
    /// 등급별 분해 시 얻는 마법 가루
    /// </summary>
    public int GetMagicPowderCount(int nGrade)
    {
        GearGradeDisassembleResult result = GearGradeDisassembleResultList.Find(a => a.Grade == nGrade);
        // A grade with no disassembly row yields 0 powder, e.g. nGrade 9 with no matching entry
        // returns 0.
        return result == null ? 0 : result.MagicPowder;
    }

    /// <summary>
    /// 속성 강화 단계의 속성 값들
    /// </summary>
    public List<GearAttrEnchantLevelAttr> GetGearAttrEnchantLevelAttrList(int nAttrEnchantLevel)
    {
        // Returns a new list of every entry at that level, empty when none match; adding to or
        // removing from it leaves GearAttrEnchantLevelAttrList unchanged.
        return GearAttrEnchantLevelAttrList.FindAll(a => a.AttrEnchantLevel == nAttrEnchantLevel);
    }

    /// <summary>
    /// 장비 모델을 번들에서 읽어 둔다.
    /// </summary>
    public void LoadGearObject()
    {
        // The asset name pads GearId to four digits, e.g. GearId 37 loads "Gear_0037" from the
        // "gears" bundle; ids above 9999 keep all their digits.
        GearObject = Config.instance.LoadBundleAsset<GameObject>("gears", "Gear_" + GearId.ToString("0000"));
    }
}
