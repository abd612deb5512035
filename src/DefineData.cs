/*
 * Defines client-side data records for items, inventory slots, level-up events and rewards, image
 * resources, a battlefield mode, gear sockets and runes, and pets. Many records are filled once
 * through constructors and expose private setters. Several of them read Config.instance: Dic for
 * localized text, and ItemList, AttrList, ItemTypeList, GearRuneList or PetList for related
 * entries. Because Item reads AttrList and ItemTypeList, and HeroGearSocket and HeroGearRune read
 * ItemList and GearRuneList while constructing, those lists need to be loaded before such objects
 * are built. HeroPet combines per-level base stats from its Pet definition with its own option
 * values to compute BattlePower.
 */
using System;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.PacketData;
using UnityEngine;

/// <summary>
/// Pairs an item id with an ownership flag and stores nothing else; the full definition is found
/// through Item when needed.
/// </summary>
public class HeroItem : CItem
{
    /// <summary>
    /// 아이템 종류 ID (Item.ItemType)
    /// </summary>
    public static class Type
    {
        public const int Potion = 1;
        public const int MarbleBig = 2;
        public const int GoldPocket = 3;
        public const int AchieveSeal = 4;
        public const int FameSeal = 5;
        public const int MagicPowderBundle = 6;
        public const int ExpTicket = 7;
        public const int OwnDia = 8;
        public const int Elixir = 9;
        public const int Illustbook = 10;
        public const int GachaItem = 11;
        public const int FpPotion = 12;
        public const int StarEssensePocket = 13;
        public const int HighAchieveSeal = 14;
        public const int HighFameSeal = 15;
        public const int GachaSelection = 16;
        public const int GuildPoint = 17;
        public const int Heart = 18;
        public const int UniqueGearSelectiveTicket = 19;
        public const int GoldBar = 20;
        public const int ExchangeTicket = 21;
        public const int BonusDia = 22;
        public const int PatternScroll = 23;
        public const int CostumeTicket = 24;
        public const int NormalFpPotion = 25;
        public const int NormalStarEssensePocket = 26;
        public const int HeroSurnameGraphText = 27;
        public const int CostumeCollectionDesignationTicket = 28;
        public const int BeadPocket = 38;
        public const int AtonePotion = 39;
        public const int BeadPowder = 40;
    }
    public HeroItem()
    {
    }

    public int ItemId { get; set; }
    public bool Owned { get; set; }
    public Item Item
    {
        // Searches Config.instance.ItemList on each read instead of storing the match, so it
        // reflects the current ItemId and costs a scan per access.
        get { return Config.instance.ItemList.Find(a => a.ItemId == ItemId); }
    }
}

/// <summary>
/// One inventory position: SlotItem holds either a gear or an item object and SlotItemType says
/// which, so the two have to be set together when a slot is filled.
/// </summary>
public class InventorySlot
{
    public InventorySlot()
    {
    }

    public int SlotNo { get; set; }
    public int SlotItemType { get; set; }
    public CItem SlotItem { get; set; }
    public int Count { get; set; }

    public int SlotItemId
    {
        get
        {
            // Type 1 reads GearId through a HeroGear cast, type 2 reads ItemId through a HeroItem
            // cast, and any other type, such as the default 0, yields 0. A SlotItem of the wrong
            // class makes the cast throw InvalidCastException, and a null SlotItem with type 1 or
            // 2 throws NullReferenceException.
            switch (SlotItemType)
            {
                case 1:
                    return ((HeroGear)SlotItem).GearId;
                case 2:
                    return ((HeroItem)SlotItem).ItemId;
                default:
                    return 0;
            }
        }
    }
}

/// <summary>
/// Describes one kind of item together with a per-day use limit and a running UseCount for it.
/// </summary>
public class ItemType
{
    public ItemType(int nItemTypeId, string sName, string sNameKey, int nDailyUseMaxCount)
    {
        ItemTypeId = nItemTypeId;
        Name = sName;
        NameKey = sNameKey;
        // Replaces the passed sName with the localized text for sNameKey, so the constructor
        // argument has no lasting effect and a Dic entry is expected for the key.
        Name = Config.instance.Dic[sNameKey];
        DailyUseMaxCount = nDailyUseMaxCount;
        // Use counting starts at zero; CurDate is not set here and stays at DateTime's default
        // until other code assigns it.
        UseCount = 0;
    }

    // 아이템 종류 ID
    public const int REMAIN_POTION = 1;
    public const int SkillBook = 9;

    // 우편 첨부물 종류
    public const int Eq = 1;
    public const int Item = 2;

    public int ItemTypeId { get; set; }

    public string Name { get; set; }

    public string NameKey { get; set; }

    public int DailyUseMaxCount { get; set; }

    public int UseCount { get; set; }

    public DateTime CurDate { get; set; }
}

public class Item
{
    /// <summary>
    /// Builds a read-only item definition, then resolves localized texts, an attribute name for
    /// some types and the type's display name from Config.instance, so AttrList and ItemTypeList
    /// need to be loaded before items are built.
    /// </summary>
    public Item(int nItemId, int nItemType, string sName, string sNameKey, string sDescription,
        string sDescriptionKey, bool bSaleable, int nSellingPrice, int? nCsRequiredHeroLevel,
        int nElementalId, int nRuGrade, int nRuAttrId, int nRuAttrValue, bool bMultipleUsable, bool bUsable,
        int nValue1, int nValue2, int nValue3, int nGrade, int nMaxQuantity, bool bManualUseEnabled)
    {
        ItemId = nItemId;
        ItemType = nItemType;
        Name = sName;
        NameKey = sNameKey;
        Description = sDescription;
        DescriptionKey = sDescriptionKey;
        Saleable = bSaleable;
        SellingPrice = nSellingPrice;
        CsRequiredHeroLevel = nCsRequiredHeroLevel;
        ElementalId = nElementalId;
        RuGrade = nRuGrade;
        RuAttrId = nRuAttrId;
        RuAttrValue = nRuAttrValue;
        MultipleUsable = bMultipleUsable;
        Usable = bUsable;
        Value1 = nValue1;
        Value2 = nValue2;
        Value3 = nValue3;
        Grade = nGrade;
        MaxQuantity = nMaxQuantity;
        ManualUseEnabled = bManualUseEnabled;

        // These lookups overwrite the raw sName and sDescription assigned just above.
        Name = Config.instance.Dic[sNameKey];
        Description = Config.instance.Dic[sDescriptionKey];

        // Only item types 6 and 7 resolve RuAttrName, from the attribute whose AttrId equals
        // nRuAttrId; for every other type RuAttrName stays null. The lookup expects a matching
        // attribute entry, since Name is read straight off its result.
        if (ItemType == 6 || ItemType == 7)
        {
            RuAttrName = Config.instance.AttrList.Find(a => a.AttrId.Equals(nRuAttrId)).Name;
        }

        // ItemType is matched against ItemTypeList, so each item type used by an item needs an
        // ItemType entry built beforehand.
        ItemTypeName = Config.instance.ItemTypeList.Find(a => a.ItemTypeId == ItemType).Name;
    }

    public int ItemId { get; private set; }

    public int ItemType { get; private set; }

    public string Name { get; private set; }

    public string NameKey { get; private set; }

    public string Description { get; private set; }

    public string DescriptionKey { get; private set; }

    public bool Saleable { get; private set; }

    public int SellingPrice { get; private set; }

    public int? CsRequiredHeroLevel { get; private set; }

    public int ElementalId { get; private set; }

    public int RuGrade { get; private set; }

    public int RuAttrId { get; private set; }

    public int RuAttrValue { get; private set; }

    public bool MultipleUsable { get; private set; }

    public bool Usable { get; private set; }

    public bool ManualUseEnabled { get; private set; }

    public int Value1 { get; private set; }

    public int Value2 { get; private set; }

    public int Value3 { get; private set; }

    public int Grade { get; private set; }

    public int MaxQuantity { get; private set; }

    public string RuAttrName { get; private set; }

    public string ItemTypeName { get; private set; }

    /// <summary>
    /// Maps Grade to a six-digit hex colour without the leading '#', for use in rich-text tags;
    /// grades 0 and 1 share one colour, and any grade outside 0 to 5 returns an empty string.
    /// </summary>
    public string ItemColor
    {
        get
        {
            var nItemGrade = Grade;
            var sItemColorStr = string.Empty;
            switch (nItemGrade)
            {
                case 0:
                case 1:
                    // 흰색.
                    sItemColorStr = "FFFFFF";
                    break;
                case 2:
                    // 초록색.
                    sItemColorStr = "74E521";
                    break;
                case 3:
                    // 파랑색.
                    sItemColorStr = "10D5FF";
                    break;
                case 4:
                    // 보라색.
                    sItemColorStr = "FC29FF";
                    break;
                case 5:
                    // 주황색.
                    sItemColorStr = "FF7200";
                    break;
            }

            return sItemColorStr;
        }
    }

    public string ChatLinkName
    {
        get
        {
            // Wraps the name in brackets inside a colour tag, e.g. Grade 3 and Name Potion give
            // <color=#10D5FF>[Potion]</color>; an unmapped grade leaves the tag as <color=#>.
            var sNameStr = "<color=#{0}>[{1}]</color>";
            return string.Format(sNameStr, ItemColor, Name);
        }
    }

    /// <summary>
    /// Appends to the current Description rather than replacing it, so each call adds more text
    /// after the localized description.
    /// </summary>
    public void SetDescription(string description)
    {
        Description += description;
    }
}

/// <summary>
/// An event with separate play and reward periods plus its entries, whose reward flags Reset
/// clears.
/// </summary>
public class LevelUpMasterEvent
{
    public LevelUpMasterEvent(string sName, string sNameKey, string sDescription,
        string sDescriptionKey, string sStartTime, string sEndTime, string sRewardStartTime,
        string sRewardEndTime)
    {
        Name = sName;
        NameKey = sNameKey;
        // Name and Description are each assigned twice; the Dic lookups by key win over the passed
        // strings.
        Name = Config.instance.Dic[NameKey];
        Description = sDescription;
        DescriptionKey = sDescriptionKey;
        Description = Config.instance.Dic[DescriptionKey];
        // Each time string has to match yyyy-MM-dd HH:mm:ss zzz exactly or ParseExact throws
        // FormatException; the null provider means the current culture is used. Taking .DateTime
        // keeps the clock time as written and drops the offset, so strings ending in +09:00 and
        // +00:00 with the same clock time give equal values.
        StartTime = DateTimeOffset.ParseExact(sStartTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        EndTime = DateTimeOffset.ParseExact(sEndTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        RewardStartTime = DateTimeOffset.ParseExact(sRewardStartTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        RewardEndTime = DateTimeOffset.ParseExact(sRewardEndTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;

        // Starts empty; the getter exposes the list itself, so entries are added through it after
        // construction.
        LevelUpMasterEventEntryList = new List<LevelUpMasterEventEntry>();
    }

    public string Name { get; private set; }

    public string NameKey { get; private set; }

    public string Description { get; private set; }

    public string DescriptionKey { get; private set; }

    public DateTime StartTime { get; private set; }

    public DateTime EndTime { get; private set; }

    public DateTime RewardStartTime { get; private set; }

    public DateTime RewardEndTime { get; private set; }

    public List<LevelUpMasterEventEntry> LevelUpMasterEventEntryList { get; private set; }

    /// <summary>
    /// Marks every entry as not rewarded; on an empty list it does nothing.
    /// </summary>
    public void Reset()
    {
        for (var i = 0; i < LevelUpMasterEventEntryList.Count; i++)
        {
            LevelUpMasterEventEntryList[i].IsRewarded = false;
        }
    }
}

/// <summary>
/// A level-based reward whose item contents sit in HeroLevelRewardItemList; ReceivedRewardNo is its
/// only property with a public setter.
/// </summary>
public class HeroLevelReward
{
    public HeroLevelReward(int nRewardNo, int nHeroLevel, int nOwnGold, int nMagicPowder, int nReceivedRewardNo)
    {
        RewardNo = nRewardNo;
        HeroLevel = nHeroLevel;
        OwnGold = nOwnGold;
        MagicPowder = nMagicPowder;
        ReceivedRewardNo = nReceivedRewardNo;
        // Starts empty; items are added through the exposed list.
        HeroLevelRewardItemList = new List<HeroLevelRewardItem>();
    }

    public int RewardNo { get; private set; }

    public int HeroLevel { get; private set; }

    public int OwnGold { get; private set; }

    public int MagicPowder { get; private set; }

    public int ReceivedRewardNo { get; set; }

    public List<HeroLevelRewardItem> HeroLevelRewardItemList { get; private set; }
}

/// <summary>
/// Read-only item id and count, tagged with a RewardNo.
/// </summary>
public class HeroLevelRewardItem
{
    public HeroLevelRewardItem(int nRewardNo, int nItemId, int nCount)
    {
        RewardNo = nRewardNo;
        ItemId = nItemId;
        Count = nCount;
    }

    public int RewardNo { get; private set; }

    public int ItemId { get; private set; }

    public int Count { get; private set; }
}

/// <summary>
/// Read-only record tying an image id and language id to a URL and a version number.
/// </summary>
public class ImageResource
{
    public ImageResource(int nLanguageId, int nImageId, string sImageUrl, int nVersion)
    {
        LanguageId = nLanguageId;
        ImageId = nImageId;
        ImageUrl = sImageUrl;
        Version = nVersion;
    }

    public int LanguageId { get; private set; }

    public int ImageId { get; private set; }

    public string ImageUrl { get; private set; }

    public int Version { get; private set; }
}

/// <summary>
/// Read-only triple of level, entry id and value.
/// </summary>
public class HeroLevelGrowthEntry
{
    public HeroLevelGrowthEntry(int nLevel, int nEntryId, int nValue)
    {
        Level = nLevel;
        EntryId = nEntryId;
        Value = nValue;
    }

    public int Level { get; private set; }

    public int EntryId { get; private set; }

    public int Value { get; private set; }
}

/// <summary>
/// Same shape as HeroLevelGrowthEntry but kept as a separate type.
/// </summary>
public class HeroLevelDeadTipHighLevelEntry
{
    public HeroLevelDeadTipHighLevelEntry(int nLevel, int nEntryId, int nValue)
    {
        Level = nLevel;
        EntryId = nEntryId;
        Value = nValue;
    }

    public int Level { get; private set; }

    public int EntryId { get; private set; }

    public int Value { get; private set; }
}

/// <summary>
/// Fixed settings for a battlefield mode plus run-time state: PlayCount, the admission flags read
/// by the two admission properties, the available rewards and the winner buffs.
/// </summary>
public class JobBattlefield
{
    public JobBattlefield(int nRequiredMainQuestId, int nRequiredMountTier, int nRecommendPower, 
        string sSceneName, float fStartXPosition, float fStartYPosition, float fStartZPosition,
        float fStartRadius, int nStartDelayTime, int nLimitTime, int nOpenTime, 
        int nMaxMemberCount, int nMaxMemberCountPerJob, int nPointPerKill, int nRewardDuration,
        int nMaxPlayCount, int nLocationId)
    {
        RequiredMainQuestId = nRequiredMainQuestId;
        RequiredMountTier = nRequiredMountTier;
        RecommendPower = nRecommendPower;
        SceneName = sSceneName;
        StartXPosition = fStartXPosition;
        StartYPosition = fStartYPosition;
        StartZPosition = fStartZPosition;
        StartRadius = fStartRadius;
        StartDelayTime = nStartDelayTime;
        LimitTime = nLimitTime;
        OpenTime = nOpenTime;
        MaxMemberCount = nMaxMemberCount;
        MaxMemberCountPerJob = nMaxMemberCountPerJob;
        PointPerKill = nPointPerKill;
        RewardDuration = nRewardDuration;
        MaxPlayCount = nMaxPlayCount;
        LocationId = nLocationId;
        // Both lists start empty and are filled through their getters after construction.
        JobBattlefieldAvailableRewardList = new List<JobBattlefieldAvailableReward>();
        JobBattlefieldWinnerBuffList = new List<BaseBuff>();
    }

    public int RequiredMainQuestId { get; private set; }

    public int RequiredMountTier { get; private set; }

    public int RecommendPower { get; private set; }

    public string SceneName { get; private set; }

    public float StartXPosition { get; private set; }

    public float StartYPosition { get; private set; }

    public float StartZPosition { get; private set; }

    public float StartRadius { get; private set; }

    public int StartDelayTime { get; private set; }

    public int LimitTime { get; private set; }

    public int OpenTime { get; private set; }

    public int MaxMemberCount { get; private set; }

    public int MaxMemberCountPerJob { get; private set; }

    public int PointPerKill { get; private set; }

    public int RewardDuration { get; private set; }

    public int MaxPlayCount { get; private set; }

    public int LocationId { get; private set; }

    public int PlayCount { get; set; }

    /// <summary>
    /// True when both the Time and MainQuest bits are set in ConditionsOfAdmission; other bits do
    /// not matter here.
    /// </summary>
    public bool IsEnterAdmitted
    {
        get { return (ConditionsOfAdmission & FlightMissionConditions.Time) != 0 && (ConditionsOfAdmission & FlightMissionConditions.MainQuest) != 0; }
    }

    public bool IsRealEnterAdmitted
    {
        get { 
            // Stricter check that also needs EnterCount and Tier; e.g. flags Time|MainQuest make
            // IsEnterAdmitted true but this false until EnterCount and Tier are set too.
            return (ConditionsOfAdmission & FlightMissionConditions.Time) != 0 
                && (ConditionsOfAdmission & FlightMissionConditions.MainQuest) != 0
                && (ConditionsOfAdmission & FlightMissionConditions.EnterCount) != 0
                && (ConditionsOfAdmission & FlightMissionConditions.Tier) != 0;
        }
    }

    public int RemainingTimeToNext { get; private set; }

    public FlightMissionConditions ConditionsOfAdmission { get; private set; }

    public List<JobBattlefieldAvailableReward> JobBattlefieldAvailableRewardList { get; private set; }

    public List<BaseBuff> JobBattlefieldWinnerBuffList { get; private set; }

    /// <summary>
    /// Sets every winner buff's end time to 0; on an empty list nothing happens.
    /// </summary>
    public void ClearBuff()
    {
        for (var i = 0; i < JobBattlefieldWinnerBuffList.Count; i++)
        {
            JobBattlefieldWinnerBuffList[i].SetEndTime(0);
        }
    }

    /// <summary>
    /// Passes the same fSec to every winner buff, so all of them share one end time.
    /// </summary>
    public void SetBuff(float fSec)
    {
        for (var i = 0; i < JobBattlefieldWinnerBuffList.Count; i++)
        {
            JobBattlefieldWinnerBuffList[i].SetEndTime(fSec);
        }
    }
}

public class JobBattlefieldAvailableReward
{
    public JobBattlefieldAvailableReward(int nRewardNo, int nItemId)
    {
        RewardNo = nRewardNo;
        ItemId = nItemId;
    }

    public int RewardNo { get; private set; }

    public int ItemId { get; private set; }

}

/// <summary>
/// A buff fixed to EnBuffType.Normal with 0 as the third base argument; only the attribute id and
/// value vary.
/// </summary>
public class JobBattlefieldWinnerBuff : BaseBuff
{
    public JobBattlefieldWinnerBuff(int nAttrId, float fValue)
        : base(nAttrId, fValue, 0f, EnBuffType.Normal)
    {
    }
}

/// <summary>
/// Socket number with the item placed in it.
/// </summary>
public class HeroGearSocket
{
    public HeroGearSocket(int nSocketNo, int nItemId)
    {
        SocketNo = nSocketNo;
        ItemId = nItemId;
        // Item is resolved only for positive ids; with 0 or below it stays null. Setting ItemId
        // later does not refresh Item, so both need updating together.
        if (nItemId > 0)
        {
            Item = Config.instance.ItemList.Find(a => a.ItemId.Equals(nItemId));
        }
    }

    public int SocketNo { get; set; }

    public int ItemId { get; set; }

    public Item Item { get; set; }
}

/// <summary>
/// A rune on one gear, named by AccountHeroGearId, whose AttrId is copied from the GearRune
/// definition at construction.
/// </summary>
public class HeroGearRune
{
    public HeroGearRune(string sAccountHeroGearId, int nRuneId, float fValue)
    {
        AccountHeroGearId = sAccountHeroGearId;
        RuneId = nRuneId;
        Value = fValue;

        GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == RuneId);
        // An unknown RuneId leaves AttrId at 0 instead of failing.
        if (gearRune != null)
        {
            AttrId = gearRune.AttrId;
        }
    }

    public string AccountHeroGearId { get; private set; }

    public int RuneId { get; private set; }

    /// <summary>
    /// Value is the only property with a public setter; RuneId and AttrId stay fixed.
    /// </summary>
    public float Value { get; set; }

    public int AttrId { get; private set; }
}

/// <summary>
/// A pet's own option values on top of base stats taken from its Pet definition at the current
/// Level; BattlePower merges the two.
/// </summary>
public class HeroPet
{
    public HeroPet(int nAccountHeroId, string sAccountHeroPetId, int nPetId, int nLevel, bool bOwned,
        int nOptDodge, int nOptDamageReflex, int nOptHpAmp, int nOptHpPerHit, int nOptAddDamage,
        int nOptDamageReduction, int nOptMaxHp, int nOptAccuracy, int nOptPhysicalOffenseAmp,
        int nOptMagicalOffenseAmp, int nOptPhysicalDefenseAmp, int nOptMagicalDefenseAmp)
    {
        AccountHeroId = nAccountHeroId;
        AccountHeroPetId = sAccountHeroPetId;
        PetId = nPetId;
        Level = nLevel;
        Owned = bOwned;
        OptDodge = nOptDodge;
        OptDamageReflex = nOptDamageReflex;
        OptHpAmp = nOptHpAmp;
        OptHpPerHit = nOptHpPerHit;
        OptAddDamage = nOptAddDamage;
        OptDamageReduction = nOptDamageReduction;
        OptMaxHp = nOptMaxHp;
        OptAccuracy = nOptAccuracy;
        OptPhysicalOffenseAmp = nOptPhysicalOffenseAmp;
        OptMagicalOffenseAmp = nOptMagicalOffenseAmp;
        OptPhysicalDefenseAmp = nOptPhysicalDefenseAmp;
        OptMagicalDefenseAmp = nOptMagicalDefenseAmp;
    }

    /// <summary>
    /// Fills from a server packet; AccountHeroId is not set here and stays 0, and the numeric pet
    /// id is turned into its string form.
    /// </summary>
    public HeroPet(PDAccountHeroPetEx petEx)
    {
        AccountHeroPetId = petEx.accountHeroPetId.ToString();
        PetId = petEx.petId;
        Level = petEx.level;
        Owned = petEx.owned;
        OptDodge = petEx.optDodge;
        OptDamageReflex = petEx.optDamageReflection;
        OptHpAmp = petEx.optHPAmp;
        OptHpPerHit = petEx.optHpPerHit;
        OptAddDamage = petEx.optAddDamage;
        OptDamageReduction = petEx.optDamageReduction;
        OptMaxHp = petEx.optMaxHP;
        OptAccuracy = petEx.optAccuracy;
        OptPhysicalOffenseAmp = petEx.optPhysicalOffenseAmp;
        OptMagicalOffenseAmp = petEx.optMagicalOffenseAmp;
        OptPhysicalDefenseAmp = petEx.optPhysicalDefenseAmp;
        OptMagicalDefenseAmp = petEx.optMagicalDefenseAmp;
    }

    /// <summary>
    /// Builds a pet from an instance's attribute list: ids are zero or empty and Owned is false.
    /// The stat properties resolve Pet by PetId, so SetPetId is needed before they can find the
    /// right definition.
    /// </summary>
    public HeroPet(PetInstance instancePet)
    {
        AccountHeroId = 0;
        AccountHeroPetId = string.Empty;
        PetId = 0;
        Level = instancePet.Level;
        Owned = false;
        
        for (var i = 0; i < instancePet.PetInstanceAttrList.Count; i++)
        {
            // Each attribute id is copied into its matching option; ids not listed are ignored,
            // and if an id appears twice the later value wins. This is the only constructor that
            // sets OptCritical.
            switch (instancePet.PetInstanceAttrList[i].AttrId)
            {
                case 12:    // Dodge: 회피.
                    // The (int) cast truncates toward zero, e.g. 12.9 becomes 12.
                    OptDodge = (int)instancePet.PetInstanceAttrList[i].Value;
                    break;
                case 13:    // Critical: 치명타.
                    OptCritical = (int)instancePet.PetInstanceAttrList[i].Value;
                    break;
                case 27:    // DamageReflex: 데미지 반사.
                    OptDamageReflex = (int)instancePet.PetInstanceAttrList[i].Value;
                    break;
                case 19:    // HpAmp: HP 증가.
                    OptHpAmp = (int)instancePet.PetInstanceAttrList[i].Value;
                    break;
                case 23:    // HpPerHit: 공격당 HP 회복.
                    OptHpPerHit = (int)instancePet.PetInstanceAttrList[i].Value;
                    break;
                case 25:    // AddDamage: 추가 데미지 증가.
                    OptAddDamage = (int)instancePet.PetInstanceAttrList[i].Value;
                    break;
                case 26:    // DamageReduction: 추가 데미지 감소.
                    OptDamageReduction = (int)instancePet.PetInstanceAttrList[i].Value;
                    break;
                case 5:     // MaxHp: 최대 HP.
                    OptMaxHp = (int)instancePet.PetInstanceAttrList[i].Value;
                    break;
                case 11:    // Accuracy: 명중.
                    OptAccuracy = (int)instancePet.PetInstanceAttrList[i].Value;
                    break;
                case 17:    // PhysicalOffenseAmp: 물리 공격 증가.
                    OptPhysicalOffenseAmp = (int)instancePet.PetInstanceAttrList[i].Value;
                    break;
                case 18:    // MagicalOffenseAmp: 마법 공격 증가.
                    OptMagicalOffenseAmp = (int)instancePet.PetInstanceAttrList[i].Value;
                    break;
                case 29:    // PhysicalDefenseAmp: 물리 방어 증가.
                    OptPhysicalDefenseAmp = (int)instancePet.PetInstanceAttrList[i].Value;
                    break;
                case 30:    // MagicalDefenseAmp: 마법 방어 증가.
                    OptMagicalDefenseAmp = (int)instancePet.PetInstanceAttrList[i].Value;
                    break;
            } 
            
        }

    }

    public int AccountHeroId { get; private set; }

    public string AccountHeroPetId { get; private set; }

    public int PetId { get; private set; }

    public int Level { get; private set; }

    public bool Owned { get; set; }

    public int OptDodge { get; private set; }       // 회피.

    public int OptDamageReflex { get; private set; }    // 반사 데미지.

    public int OptCritical { get; private set; }    // 치명타.

    public int OptHpAmp { get; private set; }       // HP 증가.

    public int OptHpPerHit { get; private set; }    // 공격당 HP 회복.

    public int OptAddDamage { get; private set; }   // 추가 데미지 증가.

    public int OptDamageReduction { get; private set; }    // 추가 데미지 감소.

    public int OptMaxHp { get; private set; }       // 최대 HP.

    public int OptAccuracy { get; private set; }    // 명중.

    public int OptPhysicalOffenseAmp { get; private set; }  // 물리 공격 증가.

    public int OptMagicalOffenseAmp { get; private set; }   // 마법 공격 증가.

    public int OptPhysicalDefenseAmp { get; private set; }  // 물리 방어 증가.

    public int OptMagicalDefenseAmp { get; private set; }   // 마법 방어 증가.

    /// <summary>
    /// These base stats come from the PetLevel row for the current Level, so they change when
    /// SetLevel or SetPetId changes the lookup.
    /// </summary>
    public int PhysicalOffense
    {
        get { return PetLevel.PhysicalOffense; }
    }

    public int MagicalOffense
    {
        get { return PetLevel.MagicalOffense; }
    }

    public int PhysicalDefense
    {
        get { return PetLevel.PhysicalDefense; }
    }

    public int MagicalDefense
    {
        get { return PetLevel.MagicalDefense; }
    }

    public int Accuracy
    {
        get { return PetLevel.Accuracy; }
    }

    public int MaxHp
    {
        get { return PetLevel.MaxHp; }
    }

    public float MoveSpeed
    {
        get { return PetLevel.MoveSpeed; }
    }

    public int Dodge
    {
        get { return PetLevel.Dodge; }
    }

    public int AddDamage
    {
        get { return PetLevel.AddDamage; }
    }

    public int HpPerHit
    {
        get { return PetLevel.HpPerHit; }
    }

    public int HpAmp
    {
        get { return PetLevel.HpAmp; }
    }

    public Pet Pet
    {
        get { return Config.instance.PetList.Find(p => p.PetId == PetId); }
    }

    /// <summary>
    /// Finds the Pet by PetId and then the row whose Level matches; each stat read repeats both
    /// searches.
    /// </summary>
    public PetLevel PetLevel
    {
        get
        {
            return Pet.PetLevelList.Find(l => l.Level == Level);
        }
    }

    /// <summary>
    /// Each total adds the level base and the pet's own option value, e.g. MaxHp 1000 and OptMaxHp
    /// 200 give 1200.
    /// </summary>
    public int TotalMaxHp { get { return MaxHp + OptMaxHp; } }
    public float TotalHpAmp { get { return HpAmp + OptHpAmp; } }
    public int TotalAccuracy { get { return Accuracy + OptAccuracy; } }
    public int TotalDodge { get { return Dodge + OptDodge; } }
    public int TotalHpPerHit { get { return HpPerHit + OptHpPerHit; } }
    public int TotalAddDamage { get { return AddDamage + OptAddDamage; } }

    public int BattlePower
    {
        get
        {
            // Each term is floored on its own before summing, and amp options are in units of
            // 1/10000. With TotalMaxHp 1000, TotalHpAmp 500 and a factor of 1.0 the HP term is
            // floor(1000 * 1.05 * 1.0) = 1050; PhysicalOffense 200 with OptPhysicalOffenseAmp 1500
            // and a factor of 0.5 gives floor(200 * 1.15 * 0.5) = 115.
            return          (int)Mathf.Floor(TotalMaxHp * (1 + TotalHpAmp / 10000) * GetAttrWeightingFactor(5))    // HP.
                            + (int)Mathf.Floor(TotalAccuracy * GetAttrWeightingFactor(11))  // 명중.
                            + (int)Mathf.Floor(TotalDodge * GetAttrWeightingFactor(12))     // 회피.
                            + (int)Mathf.Floor(MagicalOffense * (1f + OptMagicalOffenseAmp / 10000f) * GetAttrWeightingFactor(8))    // 마법 공격력.
                            + (int)Mathf.Floor(PhysicalOffense * (1f + OptPhysicalOffenseAmp / 10000f) * GetAttrWeightingFactor(7))   // 물리 공격력.
                            + (int)Mathf.Floor(PhysicalDefense * (1f + OptPhysicalDefenseAmp / 10000f) * GetAttrWeightingFactor(9))   // 물리 방어력.
                            + (int)Mathf.Floor(MagicalDefense * (1f + OptMagicalDefenseAmp / 10000f) * GetAttrWeightingFactor(10))      // 마법 방어력.
                            + (int)Mathf.Floor(TotalHpPerHit * GetAttrWeightingFactor(23))    // 공격당 HP 회복.
                            + (int)Mathf.Floor(TotalAddDamage * GetAttrWeightingFactor(25))   // 추가 데미지.
                            + (int)Mathf.Floor(OptDamageReduction * GetAttrWeightingFactor(26))  // 추가 데미지 감소.
                            + (int)Mathf.Floor(OptDamageReflex * GetAttrWeightingFactor(27))     // 반사 데미지.
                            ;
        }
    }

	/// <summary>
	/// Turns the attribute's stored WeightingFactor into a multiplier by dividing by 10000, e.g.
	/// 15000 gives 1.5; it scans AttrList on each call, eleven times per BattlePower read.
	/// </summary>
	private float GetAttrWeightingFactor(int nAttrId)
	{
		return Config.instance.AttrList.Find(a => a.AttrId == nAttrId).WeightingFactor / 10000f;
}

	public void SetAccountHeroId(int nAccountHeroId)
	{
		AccountHeroId = nAccountHeroId;
	}

	/// <summary>
	/// Changes the level used for the PetLevel lookup, which moves every base stat and BattlePower
	/// with it.
	/// </summary>
	public void SetLevel(int nLevel)
	{
		Level = nLevel;
	}

	/// <summary>
	/// Changes which Pet definition the base stats and PetLevel are read from.
	/// </summary>
	public void SetPetId(int nId)
	{
		PetId = nId;
	}
} 
