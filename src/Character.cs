/*
 * Holds one hero of the player's account: its stored values, the stats derived from them, and
 * client-side timers. The short constructor fills only identity. The full constructor chains to
 * it, calls Update for stats and currencies, and sets the remaining values once. Derived
 * properties combine the stored stats with the buff lists, equipped gear and pets, and the tables
 * on Config.instance, and they are recomputed on every read. BattlePower and the set buff ids are
 * the exceptions: they change only when UpdateBattlePower or UpdateSetBuff runs. Timers are kept
 * as end times on Time.realtimeSinceStartup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RTLService;

/// <summary>
/// 내 계정의 영웅 하나: 능력치, 재화, 장비/인벤토리/펫, 퀘스트, 버프와 던전 상태.
/// 로그인 목록에서는 간단한 생성자로, 영웅 정보를 받으면 전체 생성자로 만든다.
/// </summary>
public class Character
{
    /// <summary>
    /// ParseTime tries this pattern first. The zzz part is an offset such as "+09:00".
    /// </summary>
    private const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss zzz";

    // 기본 영웅 ID
    public const int Knight = 1;
    public const int Elf = 2;
    public const int Magician = 3;

    /// <summary>
    /// Only identity, tradition and level are set here. Everything else keeps its default or the
    /// initializers below, such as the buff slot lists and AutomoveContinentId -1.
    /// </summary>
    public Character(int nAccountHeroId, int nHeroId, int nFaceId, string sName, int nTradition, int nLevel)
    {
        CharacterAccountId = nAccountHeroId;
        CharacterId = nHeroId;
        FaceId = nFaceId;
        Name = sName;
        Tradition = nTradition;
        Level = nLevel;
    }

    /// <summary>
    /// Chaining to the short constructor sets Level before Update runs. Update then copies that
    /// Level to OldLevel, so a freshly built hero starts with OldLevel equal to nLevel.
    /// </summary>
    public Character(int nAccountHeroId, int nHeroId, int nFaceId, string sName, int nLevel, long lExp, int nAchievePoint,
        int nFamePoint, int nTradition, long lGold, int nOwnGold, int nInventorySlotCount,
        int nHp, int nFp, string sHpUpdateTime, string sMpUpdateTime,
        int nStrength, int nStamina, int nAgility, int nIntelligence,
        int nMaxHp, int nMaxMp, int nHpRecovery, int nMpRecovery,
        int nPhysicalOffense, int nMagicalOffense, int nPhysicalDefense,
        int nMagicalDefense, int nAccuracy, int nDodge, int nCritical,
        int nBlock, float fAttackSpeed, float fMoveSpeed,
        int nStatStrength, int nStatStamina, int nStatAgility, int nStatIntelligence,
        int nStatPoint, int nStatAutoDistribution,
        long lMagicPowder, int nFameId, string sFameTitleKey, int nAchieveId, string sAchieveTitleKey,
        int nWarehouseSlotCount, int nWarehouseGold, int nWarehouseOwnGold,
        int nLastCompletedMainChapterId, int nOpenedContinentId,
        long lMonsterKillCount, long lBossMonsterKillCount, long lComposeSuccessCount, long lTranscendSuccessCount,
        long lDifficulty1DungeonClearCount, long lDifficulty2DungeonClearCount, long lDifficulty3DungeonClearCount,
        float fHpPotionAutoRate, string sFreeItemPickTime, int nPickPoint, int nReceivedCheerCount,
        bool bIsLootGearGrade1, bool bIsLootGearGrade2, bool bIsLootGearGrade3, bool bIsLootGearGrade4,
        bool bIsLootGearGrade5, bool bIsLootJewel, bool bIsLootPotion,
        bool bIsLootGold, bool bIsLootMonsterEssense, bool bIsLootEtc,
        bool bPartyInviteRefused, bool bWhisperRefused, bool bTradeRequestRefused, bool bDualRequestRefused,
        bool bPushEnabled, bool bTrainingTimePushEnabled, bool bFieldOfHonorRankingChangePushEnabled,
        bool bReceiveMailPushEnabled,
        int nFieldOfHonorRanking,
        int nCurrentFieldOfHonorSuccessiveVictories, int nBestFieldOfHonorSuccessiveVictories,
        string sFieldOfHonorRankingRewardTime,
        int nStarEssense, int nHeart, string sActivatedAccountHeroPetId, int nOwnDia, long lBeadPowder,
        string sFreePetPickTime, int nPkPoint, int nVipLevel, int nDia, int nTotalPurchasedDia,
        int nPetEquipSlotCount, int nBeadSocketCount)
        : this(nAccountHeroId, nHeroId, nFaceId, sName, nTradition, nLevel)
    {
        Update(nAccountHeroId, nHeroId, nFaceId, sName, nLevel, lExp, nAchievePoint, nFamePoint, nTradition, lGold, nOwnGold,
            nInventorySlotCount, nHp, nFp, sHpUpdateTime, sMpUpdateTime, nStrength, nStamina, nAgility, nIntelligence,
            nMaxHp, nMaxMp, nHpRecovery, nMpRecovery, nPhysicalOffense, nMagicalOffense, nPhysicalDefense, nMagicalDefense,
            nAccuracy, nDodge, nCritical, nBlock, fAttackSpeed, fMoveSpeed, nStatStrength, nStatStamina, nStatAgility,
            nStatIntelligence, nStatPoint, nStatAutoDistribution, lMagicPowder, nFameId, sFameTitleKey, nAchieveId,
            sAchieveTitleKey, nWarehouseSlotCount, nStarEssense, nOwnDia, lBeadPowder, nPkPoint, nHeart);
        // From here on, values are set only at construction, so a later Update call leaves them
        // unchanged.
        WarehouseGold = nWarehouseGold;
        WarehouseOwnGold = nWarehouseOwnGold;
        LastCompletedMainChapterId = nLastCompletedMainChapterId;
        OpenedContinentId = nOpenedContinentId;
        MonsterKillCount = lMonsterKillCount;
        BossMonsterKillCount = lBossMonsterKillCount;
        ComposeSuccessCount = lComposeSuccessCount;
        TranscendSuccessCount = lTranscendSuccessCount;
        Difficulty1DungeonClearCount = lDifficulty1DungeonClearCount;
        Difficulty2DungeonClearCount = lDifficulty2DungeonClearCount;
        Difficulty3DungeonClearCount = lDifficulty3DungeonClearCount;
        HpPotionAutoRate = fHpPotionAutoRate;
        FreeItemPickTime = sFreeItemPickTime;
        PickPoint = nPickPoint;
        ReceivedCheerCount = nReceivedCheerCount;
        IsLootGearGrade1 = bIsLootGearGrade1;
        IsLootGearGrade2 = bIsLootGearGrade2;
        IsLootGearGrade3 = bIsLootGearGrade3;
        IsLootGearGrade4 = bIsLootGearGrade4;
        IsLootGearGrade5 = bIsLootGearGrade5;
        IsLootJewel = bIsLootJewel;
        IsLootPotion = bIsLootPotion;
        IsLootGold = bIsLootGold;
        IsLootMonsterEssense = bIsLootMonsterEssense;
        IsLootEtc = bIsLootEtc;
        PartyInviteRefused = bPartyInviteRefused;
        WhisperRefused = bWhisperRefused;
        TradeRequestRefused = bTradeRequestRefused;
        DualRequestRefused = bDualRequestRefused;
        PushEnabled = bPushEnabled;
        TrainingTimePushEnabled = bTrainingTimePushEnabled;
        FieldOfHonorRankingChangePushEnabled = bFieldOfHonorRankingChangePushEnabled;
        ReceiveMailPushEnabled = bReceiveMailPushEnabled;
        FieldOfHonorRanking = nFieldOfHonorRanking;
        CurrentFieldOfHonorSuccessiveVictories = nCurrentFieldOfHonorSuccessiveVictories;
        BestFieldOfHonorSuccessiveVictories = nBestFieldOfHonorSuccessiveVictories;
        FieldOfHonorRankingRewardTime = sFieldOfHonorRankingRewardTime;
        ActivatedAccountHeroPetId = sActivatedAccountHeroPetId;
        FreePetPickTime = sFreePetPickTime;
        // VIP level, dia, total purchased dia and the slot counts are set only here; afterwards,
        // SetDia changes Dia.
        VIPLevel = nVipLevel;
        Dia = nDia;
        TotalPurchasedDia = nTotalPurchasedDia;
        PetEquipSlotCount = nPetEquipSlotCount;
        BeadSocketCount = nBeadSocketCount;
    }

    /// <summary>
    /// 영웅 정보가 바뀌었을 때 능력치와 재화를 다시 넣는다.
    /// </summary>
    public void Update(int nAccountHeroId, int nHeroId, int nFaceId, string sName, int nLevel, long lExp, int nAchievePoint,
        int nFamePoint, int nTradition, long lGold, int nOwnGold, int nInventorySlotCount,
        int nHp, int nFp, string sHpUpdateTime, string sMpUpdateTime,
        int nStrength, int nStamina, int nAgility, int nIntelligence,
        int nMaxHp, int nMaxMp, int nHpRecovery, int nMpRecovery,
        int nPhysicalOffense, int nMagicalOffense, int nPhysicalDefense, int nMagicalDefense,
        int nAccuracy, int nDodge, int nCritical, int nBlock, float fAttackSpeed, float fMoveSpeed,
        int nStatStrength, int nStatStamina, int nStatAgility, int nStatIntelligence, int nStatPoint, int nStatAutoDistribution,
        long lMagicPowder, int nFameId, string sFameTitleKey, int nAchieveId, string sAchieveTitleKey,
        int nWarehouseSlotCount, int nStarEssense, int nOwnDia, long lBeadPowder, int nPkPoint, int nHeart)
    {
        // Identity fields are written again, so a single Update call can also rename the hero or
        // change its hero id.
        CharacterAccountId = nAccountHeroId;
        CharacterId = nHeroId;
        FaceId = nFaceId;
        Name = sName;
        // The previous level is kept before it is overwritten, so callers can compare OldLevel
        // with Level to spot a level change. An update with the same level makes the two equal.
        OldLevel = Level;
        Level = nLevel;
        Experience = lExp;
        AchievePoint = nAchievePoint;
        FamePoint = nFamePoint;
        Tradition = nTradition;
        Gold = lGold;
        OwnGold = nOwnGold;
        InventorySlotCount = nInventorySlotCount;
        Hp = nHp;
        // HpBar is reset to the given HP on every update.
        HpBar = nHp;
        Fp = nFp;
        // An empty time becomes DateTime.MinValue, and text that fits neither parse throws.
        HpUpdateTime = ParseTime(sHpUpdateTime);
        MpUpdateTime = ParseTime(sMpUpdateTime);
        Strength = nStrength;
        Stamina = nStamina;
        Agility = nAgility;
        Intelligence = nIntelligence;
        MaxHp = nMaxHp;
        MaxMp = nMaxMp;
        HpRecovery = nHpRecovery;
        MpRecovery = nMpRecovery;
        PhysicalOffense = nPhysicalOffense;
        MagicalOffense = nMagicalOffense;
        PhysicalDefense = nPhysicalDefense;
        MagicalDefense = nMagicalDefense;
        Accuracy = nAccuracy;
        Dodge = nDodge;
        Critical = nCritical;
        Block = nBlock;
        AttackSpeed = fAttackSpeed;
        MoveSpeed = fMoveSpeed;
        StatStrength = nStatStrength;
        StatStamina = nStatStamina;
        StatAgility = nStatAgility;
        StatIntelligence = nStatIntelligence;
        StatPoint = nStatPoint;
        // Any nonzero value turns auto distribution on.
        StatAutoDistribution = nStatAutoDistribution != 0;
        MagicPowder = lMagicPowder;
        FameId = nFameId;
        FameTitleKey = sFameTitleKey;
        AchieveId = nAchieveId;
        AchieveTitleKey = sAchieveTitleKey;
        WarehouseSlotCount = nWarehouseSlotCount;
        StarEssense = nStarEssense;
        OwnDia = nOwnDia;
        BeadPowder = lBeadPowder;
        PkPoint = nPkPoint;
        Heart = nHeart;
    }

    /// <summary>
    /// "yyyy-MM-dd HH:mm:ss zzz" 또는 일반 날짜 문자열. 비어 있으면 DateTime.MinValue.
    /// </summary>
    private static DateTime ParseTime(string sTime)
    {
        if (string.IsNullOrEmpty(sTime))
            return DateTime.MinValue;
        DateTimeOffset offset;
        // The exact pattern is tried first. offset.DateTime keeps the clock time as written and
        // drops the offset, so "12:00:00 +09:00" stays 12:00.
        if (DateTimeOffset.TryParseExact(sTime, TIME_FORMAT, null, System.Globalization.DateTimeStyles.None, out offset))
            return offset.DateTime;
        // Anything else goes to DateTime.Parse with the current culture, which throws
        // FormatException on text it cannot read.
        return DateTime.Parse(sTime);
    }

    #region 저장 값
    public int AbyssTowerFloor { get; set; }
    public int AbyssTowerSweepCount { get; set; }
    public int AccLoginCount { get; set; }
    public int Accuracy { get; set; }
    public int AchieveId { get; set; }
    public int AchievePoint { get; set; }
    public string AchieveTitleKey { get; set; }
    public string ActivatedAccountHeroPetId { get; set; }
    public int Agility { get; set; }
    public int ArenaWinnerId { get; set; }
    public float AttackSpeed { get; set; }
    public bool AutoDailyQuest { get; set; }
    public bool AutoMoveEndFly { get; set; }
    public float AutoMoveStoppingDistance { get; set; }
    public bool AutoQuest { get; set; }
    public bool AutoSuppressionQuest { get; set; }
    public int AutomaticHpPotionId { get; set; }
    public int AutomoveContinentId { get; set; } = -1;
    public Vector3 AutomovePosition { get; set; }
    public int BeadMakeStepId { get; set; }
    public long BeadPowder { get; set; }
    public int BeadSocketCount { get; set; }
    public int BestFieldOfHonorSuccessiveVictories { get; set; }
    public int Block { get; set; }
    public long BossMonsterKillCount { get; set; }
    public int CharacterAccountId { get; set; }
    public int CharacterId { get; set; }
    public int CompleteAchieveTrophyId { get; set; }
    public bool CompleteAdvanceQuest { get; set; }
    public int CompleteFameTrophyId { get; set; }
    public long ComposeSuccessCount { get; set; }
    public int ConLoginCount { get; set; }
    public int ContinentId { get; set; }
    public int ContinuationChargeDayCount { get; set; }
    public bool CostumeCollectionActivated { get; set; }
    public int CostumeCollectionId { get; set; }
    public int CostumeId { get; set; }
    public bool CostumeVisible { get; set; }
    public int Critical { get; set; }
    public int CurrentFieldOfHonorSuccessiveVictories { get; set; }
    public int DailyAccumulateChargeDia { get; set; }
    public DailyQuest DailyQuest { get; set; }
    public DailyQuest DailyQuestOfLastDate { get; set; }
    public DateTime Date { get; set; }
    public int Dia { get; set; }
    public long Difficulty1DungeonClearCount { get; set; }
    public long Difficulty2DungeonClearCount { get; set; }
    public long Difficulty3DungeonClearCount { get; set; }
    public int Dodge { get; set; }
    public bool DualRequestRefused { get; set; }
    public int EnchantBuffID { get; set; }
    public bool EnterDungeonByAdvanceQuest { get; set; }
    public long Experience { get; set; }
    public int FaceId { get; set; }
    public int FameId { get; set; }
    public int FamePoint { get; set; }
    public string FameTitleKey { get; set; }
    public int FieldOfHonorRanking { get; set; }
    public bool FieldOfHonorRankingChangePushEnabled { get; set; }
    public string FieldOfHonorRankingRewardTime { get; set; }
    public int ForceMovePlaceId { get; set; }
    public int Fp { get; set; }
    public float FpAutoRecoveryRemainintTime { get; set; }
    public string FreeItemPickTime { get; set; }
    public string FreePetPickTime { get; set; }
    public BaseBuff FullMoonBuff { get; set; }
    public int FullMoonBuffId { get; set; }
    public long Gold { get; set; }
    public int GradeBuffID { get; set; }
    public Guild Guild { get; set; }
    public bool GuildAutoJoinRefused { get; set; }
    public int GuildDungeonDamage { get; set; }
    public long GuildDungeonId { get; set; }
    public int Heart { get; set; }
    /// <summary>
    /// 입고 있는 코스튬
    /// </summary>
    public HeroCostume HeroCostume { get { return HeroCostumeList.Find(a => a.CostumeId == CostumeId); } }
    /// <summary>
    /// 활성화한(타는) 펫. 장착한 펫 가운데 ActivatedAccountHeroPetId인 것.
    /// </summary>
    public HeroPet HeroPet
    {
        get
        {
            // Empty pet slots are skipped, and the result is null when no equipped pet matches the
            // activated id.
            EquippedPet equippedPet = EquippedPetList.Find(a => a.HeroPet != null && a.HeroPet.AccountHeroPetId == ActivatedAccountHeroPetId);
            return equippedPet == null ? null : equippedPet.HeroPet;
        }
    }
    public int Hp { get; set; }
    public int HpBar { get; set; }
    public float HpPotionAutoRate { get; set; }
    public int HpRecovery { get; set; }
    public DateTime HpUpdateTime { get; set; }
    public int Intelligence { get; set; }
    public int InventoryExtendLoginDuration { get; set; }
    public int InventorySlotCount { get; set; }
    public bool IsArenaMemberCountFull { get; set; }
    public bool IsAutoMovingByIllust { get; set; }
    public bool IsDungeonParty { get; set; }
    public bool IsFirstPlay { get; set; }
    public bool IsFlying { get; set; }
    public bool IsGM { get; set; }
    public bool IsLanding { get; set; }
    public bool IsLootEtc { get; set; }
    public bool IsLootGearGrade1 { get; set; }
    public bool IsLootGearGrade2 { get; set; }
    public bool IsLootGearGrade3 { get; set; }
    public bool IsLootGearGrade4 { get; set; }
    public bool IsLootGearGrade5 { get; set; }
    public bool IsLootGold { get; set; }
    public bool IsLootJewel { get; set; }
    public bool IsLootMonsterEssense { get; set; }
    public bool IsLootPotion { get; set; }
    public bool IsRetryStoryDungeon { get; set; }
    public bool IsRiding { get; set; }
    public bool IsSharingEventReceiver { get; set; }
    public bool IsSharingEventRewarded { get; set; }
    public bool IsTeleport { get; set; }
    public DateTime? LastChargeTime { get; set; }
    public int LastCompletedMainChapterId { get; set; }
    public int Level { get; set; }
    /// <summary>
    /// 지금 있는 대륙의 장소 ID
    /// </summary>
    public int LocationId
    {
        get
        {
            Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == ContinentId);
            // 0 when ContinentId is not in Config's continent list.
            return continent == null ? 0 : continent.LocationId;
        }
    }
    public float LoginTime { get; set; }
    public long MagicPowder { get; set; }
    public int MagicalDefense { get; set; }
    public int MagicalOffense { get; set; }
    public MainQuest MainQuest { get; set; }
    /// <summary>
    /// 0 when no main quest is held.
    /// </summary>
    public int MainQuestId { get { return MainQuest == null ? 0 : MainQuest.MainQuestId; } }
    public int ManualHpPotionId { get; set; }
    public int MaxHp { get; set; }
    public int MaxMp { get; set; }
    public long MonsterKillCount { get; set; }
    public int MountLevel { get; set; }
    public long MountLevelExp { get; set; }
    public long MountTierExp { get; set; }
    public int MountTierId { get; set; }
    public float MoveSpeed { get; set; }
    public int MpRecovery { get; set; }
    public DateTime MpUpdateTime { get; set; }
    public AccountHero MyAccountHero { get; set; }
    public Party MyParty { get; set; }
    public string Name { get; set; }
    public int OldLevel { get; set; }
    public bool OpenDailyQuestPopupAuto { get; set; }
    public bool OpenSupressionQuestPopupAuto { get; set; }
    public int OpenedContinentId { get; set; }
    public int OwnDia { get; set; }
    public int OwnGold { get; set; }
    public DateTime PartyDungeonAdvertiseTime { get; set; }
    public long PartyInvitationInstanceId { get; set; }
    public int PartyInvitationMasterId { get; set; }
    public string PartyInvitationMasterName { get; set; }
    public bool PartyInviteRefused { get; set; }
    public PlayerLocation PartyLocation { get; set; }
    public float PatternEndTime { get; set; }
    public int PatternId { get; set; }
    public int PetEquipSlotCount { get; set; }
    public int PhysicalDefense { get; set; }
    public int PhysicalOffense { get; set; }
    public int PickPoint { get; set; }
    public int PkPoint { get; set; }
    public int PlaceId { get; set; }
    public bool PossibleGuildBattlefieldStatuePraise { get; set; }
    public bool PossiblePraise { get; set; }
    public MainQuest PrevMainQuest { get; set; }
    public bool PushEnabled { get; set; }
    public int PvpModeId { get; set; }
    public float RealtimeSinceStartup { get; set; }
    public bool ReceiveMailPushEnabled { get; set; }
    public int ReceivedCheerCount { get; set; }
    public int SecretChamberFloor { get; set; }
    public int SelectedFlyDungeon { get; set; }
    public int SkyDungeonId { get; set; }
    public bool SmallPotionPrefered { get; set; }
    public int Stamina { get; set; }
    public int StarEssense { get; set; }
    public DateTime StartCharacterLoginTime { get; set; }
    public float StartTrainingTime { get; set; }
    public int StatAgility { get; set; }
    public bool StatAutoDistribution { get; set; }
    public int StatIntelligence { get; set; }
    public int StatPoint { get; set; }
    public int StatStamina { get; set; }
    public int StatStrength { get; set; }
    public int StoryDungeonDifficultyLevel { get; set; }
    public int StoryDungeonId { get; set; }
    public int Strength { get; set; }
    public int SucceededStoryDungeonId { get; set; }
    public SuppressionQuest SuppressionQuest { get; set; }
    public SuppressionQuest SuppressionQuestOfLastDate { get; set; }
    public bool Teleport { get; set; }
    public int TeleportContinentID { get; set; }
    public Vector3 TeleportPosition { get; set; }
    public float TeleportRotationY { get; set; }
    public int TotalConsumedDia { get; set; }
    public int TotalEnchantCountAchieveTrophy { get; set; }
    public int TotalEnchantCountFameTrophy { get; set; }
    public int TotalPurchasedDia { get; set; }
    public int TournamentArenaRevivalCount { get; set; }
    public int TournamentArenaWinnerId { get; set; }
    public bool TradeRequestRefused { get; set; }
    public int Tradition { get; set; }
    public float TrainingTime { get; set; }
    public bool TrainingTimePushEnabled { get; set; }
    public long TranscendSuccessCount { get; set; }
    public int VIPLevel { get; set; }
    public int VIPPoint { get; set; }
    public int WarehouseExtendLoginDuration { get; set; }
    public int WarehouseGold { get; set; }
    public int WarehouseOwnGold { get; set; }
    public float WarehouseRealtimeSinceStartup { get; set; }
    public int WarehouseSlotCount { get; set; }
    public bool WhisperRefused { get; set; }
    /// <summary>
    /// 월드 버프 (값은 서버가 알려 준 배율)
    /// </summary>
    public BaseBuff WorldBuff { get; set; } = new BaseBuff(0, 0);
    public int dailyMonsterKillCount { get; set; }

    public List<AccountHeroSkill> AccountHeroSkillList { get; set; } = new List<AccountHeroSkill>();
    public List<ActivateAchieveTrophy> ActivateAchieveTrophy { get; set; } = new List<ActivateAchieveTrophy>();
    public List<ActivateFameTrophy> ActivateFameTrophy { get; set; } = new List<ActivateFameTrophy>();
    public List<BeadInventorySlot> BeadInventoryList { get; set; } = new List<BeadInventorySlot>();
    public List<BeadSocket> BeadSocketList { get; set; } = new List<BeadSocket>();
    public List<BaseBuff> BuffList { get; set; } = new List<BaseBuff>();
    public List<int> CheerAccountHeroList { get; set; } = new List<int>();
    public List<BaseBuff> DiaBuffList { get; set; } = new List<BaseBuff>();
    /// <summary>
    /// 영약 슬롯 5개 (아이템 Value1 - 1 번째), 끝난 슬롯은 EndTime으로 가린다
    /// </summary>
    public List<BaseBuff> ElixirList { get; set; } = new List<BaseBuff> { new BaseBuff(1, 0), new BaseBuff(2, 0), new BaseBuff(3, 0), new BaseBuff(4, 0), new BaseBuff(-1, 0) };
    public List<int> EnemyIdList { get; set; } = new List<int>();
    public List<EquippedHeroGear> EquippedHeroGearList { get; set; } = new List<EquippedHeroGear>();
    public List<EquippedPet> EquippedPetList { get; set; } = new List<EquippedPet>();
    public List<BaseBuff> GoldBuffList { get; set; } = new List<BaseBuff>();
    /// <summary>
    /// 길드 버프 슬롯 4개 (버프 ID - 1 번째)
    /// </summary>
    public List<BaseBuff> GuildBuffList { get; set; } = new List<BaseBuff> { new BaseBuff(1, 0), new BaseBuff(2, 0), new BaseBuff(3, 0), new BaseBuff(4, 0) };
    public List<HeroCostume> HeroCostumeList { get; set; } = new List<HeroCostume>();
    public List<InventorySlot> InventoryList { get; set; } = new List<InventorySlot>();
    public List<PetInventorySlot> PetInventorySlotList { get; set; } = new List<PetInventorySlot>();
    public List<PetInventorySlot> PickPetWarehouseSlotList { get; set; } = new List<PetInventorySlot>();
    public List<InventorySlot> PickProductList { get; set; } = new List<InventorySlot>();
    public List<InventorySlot> WarehouseList { get; set; } = new List<InventorySlot>();
    #endregion

    #region 계산 값
    /// <summary>
    /// Looked up in Config on every read.
    /// </summary>
    public int ParentHeroId { get { return Config.instance.GetParentHeroId(CharacterId); } }

    /// <summary>
    /// 전직한 영웅인가
    /// </summary>
    public bool IsAdvanced { get { return CharacterId != ParentHeroId; } }

    /// <summary>
    /// 전승은 100레벨로 센다. 전승 2, 레벨 35면 235.
    /// </summary>
    public int TotalLevel { get { return Tradition * 100 + Level; } }

    /// <summary>
    /// Gold is a long, so the int OwnGold is widened before the addition.
    /// </summary>
    public long TotalGold { get { return Gold + OwnGold; } }

    /// <summary>
    /// FP uses the MP maximum.
    /// </summary>
    public int MaxFp { get { return MaxMp; } }

    /// <summary>
    /// An empty key gives an empty string without a dictionary lookup.
    /// </summary>
    public string AchieveTitle { get { return string.IsNullOrEmpty(AchieveTitleKey) ? string.Empty : Config.instance.Dic[AchieveTitleKey]; } }
    public string FameTitle { get { return string.IsNullOrEmpty(FameTitleKey) ? string.Empty : Config.instance.Dic[FameTitleKey]; } }
    public Achieve CurrentAchieve { get { return Config.instance.AchieveList.Find(a => a.AchieveId == AchieveId); } }
    public Fame CurrentFame { get { return Config.instance.FameList.Find(a => a.FameId == FameId); } }

    public string ColoredName
    {
        get
        {
            // The color comes from the chaotic step for the current PK points. For Arabic, the
            // name goes through RTL.Convert before it is wrapped in the rich-text color tag.
            string sColor = Config.instance.GetChaoticStep(PkPoint).ColorCode;
            if (Config.instance.Language == "ar")
                return string.Format("<color={0}>{1}</color>", sColor, RTL.Convert(Name));
            return string.Format("<color={0}>{1}</color>", sColor, Name);
        }
    }

    /// <summary>
    /// The tier is matched by its Tier field against MountTierId, and the result is null when
    /// nothing matches.
    /// </summary>
    public MountTier MountTier { get { return Config.instance.MountTierList.Find(a => a.Tier == MountTierId); } }

    public MountTierLevel MountTierLevel
    {
        get
        {
            MountTier tier = MountTier;
            // Null when the tier is unknown or has no entry for MountLevel.
            return tier == null ? null : tier.MountTierLevelList.Find(a => a.Level == MountLevel);
        }
    }

    public float FlightMoveSpeed { get { return MountTierLevel != null ? MountTierLevel.MoveSpeed : MoveSpeed; } }
    public float RidePetMoveSpeed { get { return HeroPet != null ? HeroPet.MoveSpeed : MoveSpeed; } }
    /// <summary>
    /// Flying uses the mount tier level speed and riding uses the active pet speed, and each falls
    /// back to the base MoveSpeed. Only on foot are MoveSpeed buffs added: with MoveSpeed 5 and
    /// buffs of 1.5, walking gives 6.5, while flying without a tier level gives 5.
    /// </summary>
    public float TotalMoveSpeed { get { return IsFlying ? FlightMoveSpeed : (IsRiding ? RidePetMoveSpeed : MoveSpeed + GetBuffValue(Attribute.MoveSpeed)); } }

    // 장비가 준 기본 능력치
    public int EquipmentStrength { get { return SumEquipment(g => g.Strength); } }
    /// <summary>
    /// The gear sums come from SumEquipment, which skips empty slots. They are recomputed on every
    /// read.
    /// </summary>
    public int EquipmentAgility { get { return SumEquipment(g => g.Agility); } }
    public int EquipmentStamina { get { return SumEquipment(g => g.Stamina); } }
    public int EquipmentIntelligence { get { return SumEquipment(g => g.Intelligence); } }

    // 장비를 뺀 캐릭터 자신의 능력치
    public int CharacterStrength { get { return Strength - EquipmentStrength; } }
    /// <summary>
    /// Each of these subtracts the gear share from the stored total: Agility 80 with 25 from gear
    /// gives 55.
    /// </summary>
    public int CharacterAgility { get { return Agility - EquipmentAgility; } }
    public int CharacterStamina { get { return Stamina - EquipmentStamina; } }
    public int CharacterIntelligence { get { return Intelligence - EquipmentIntelligence; } }

    // 버프를 더한 능력치
    public int TotalMaxHp { get { return MaxHp + (int)GetBuffValue(Attribute.MaxHp); } }
    /// <summary>
    /// Buff sums are floats. TotalMaxHp above truncates its share to int, so MaxHp 1000 with 12.7
    /// of buffs gives 1012, while these totals keep the fraction.
    /// </summary>
    public float TotalPhysicalOffense { get { return PhysicalOffense + GetBuffValue(Attribute.PhysicalOffense); } }
    public float TotalMagicalOffense { get { return MagicalOffense + GetBuffValue(Attribute.MagicalOffense); } }
    public float TotalPhysicalDefense { get { return PhysicalDefense + GetBuffValue(Attribute.PhysicalDefense); } }
    public float TotalMagicalDefense { get { return MagicalDefense + GetBuffValue(Attribute.MagicalDefense); } }
    public float TotalAccuracy { get { return Accuracy + GetBuffValue(Attribute.Accuracy); } }
    public float TotalDodge { get { return Dodge + GetBuffValue(Attribute.Dodge); } }
    public float TotalCritical { get { return Critical + GetBuffValue(Attribute.Critical); } }
    public float TotalBlock { get { return Block + GetBuffValue(Attribute.Block); } }
    public float TotalAttackSpeed { get { return AttackSpeed + GetBuffValue(Attribute.AttackSpeed); } }

    public bool IsVIPMaxLevel
    {
        get
        {
            // The highest VIP level in the table is found by a scan. With an empty table the
            // maximum stays 0, so any level of 0 or more counts as max.
            int nMax = 0;
            foreach (VIPLevel vip in Config.instance.VIPLevelList)
                nMax = Math.Max(nMax, vip.VipLevel);
            return VIPLevel >= nMax;
        }
    }

    /// <summary>
    /// 지금 있는 던전(장소)
    /// </summary>
    public InDungeonInfo InDungeonInfo { get; private set; } = new InDungeonInfo();

    /// <summary>
    /// Changes only when UpdateBattlePower runs, so it can lag behind gear and pet changes until
    /// then.
    /// </summary>
    public int BattlePower { get; private set; }
    public bool partyDungeonReady { get; private set; }
    #endregion

    #region 시간 (실시간 기준)
    /// <summary>
    /// End times are in Time.realtimeSinceStartup seconds, so they mean something only within the
    /// current app run.
    /// </summary>
    private float m_fFreeItemPickEndTime;
    private float m_fFreePetPickEndTime;
    private float m_fFieldOfHonorRewardEndTime;
    private DateTime m_revivalDate;
    private int m_nRevivalCount;
    private DateTime m_cheerDate;

    /// <summary>
    /// Set by StartTraining and cleared by EndTraining. Nothing else changes it.
    /// </summary>
    public bool IsTraining { get; private set; }

    /// <summary>
    /// 쌓인 수련 시간(초). 최대치를 넘지 않는다.
    /// </summary>
    public int CurrentTrainingTime
    {
        get
        {
            // Banked time plus the running session, capped: 100 banked, a session started 50 s ago
            // and a cap of 120 give min(150, 120) = 120.
            float fTime = TrainingTime + (IsTraining ? Time.realtimeSinceStartup - StartTrainingTime : 0);
            return (int)Mathf.Min(fTime, Config.instance.GameConfig.TrainingTimeMaxAmount);
        }
    }

    public void StartTraining()
    {
        IsTraining = true;
        // This restarts the session clock, so calling it while already training drops the unbanked
        // session time.
        StartTrainingTime = Time.realtimeSinceStartup;
    }

    public void EndTraining()
    {
        // Banking must happen before IsTraining is cleared, because CurrentTrainingTime adds the
        // running session only while that flag is true. The banked value is already capped.
        TrainingTime = CurrentTrainingTime;
        IsTraining = false;
    }

    public void ResetTraining()
    {
        // Clears the bank and restarts the session clock. IsTraining is left as it is.
        TrainingTime = 0;
        StartTrainingTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 무료 아이템 뽑기까지 남은 시간(초)
    /// </summary>
    public int CurrentFreeItemPickDuration { get { return (int)Mathf.Max(0, m_fFreeItemPickEndTime - Time.realtimeSinceStartup); } }

    public void SetFreeItemPickDuration(float fElapsedTime)
    {
        // The end time is now plus the interval minus the time already elapsed: an interval of 600
        // with 200 elapsed puts it 400 s ahead. Elapsed time beyond the interval makes the pick
        // available at once.
        m_fFreeItemPickEndTime = Time.realtimeSinceStartup + Config.instance.GameConfig.PickFreeInterval - fElapsedTime;
    }

    /// <summary>
    /// 무료 펫 뽑기까지 남은 시간(초)
    /// </summary>
    public int CurrentFreePetPickDuration { get { return (int)Mathf.Max(0, m_fFreePetPickEndTime - Time.realtimeSinceStartup); } }

    /// <summary>
    /// 마지막 무료 펫 뽑기 시각(FreePetPickTime)에서 남은 시간을 다시 계산한다.
    /// </summary>
    public void SetFreePetPickDuration()
    {
        // With no recorded pick, the elapsed time equals the interval, so the end time is now and
        // the pick is ready. Otherwise, elapsed is GetCurrentServerTime minus the parsed
        // FreePetPickTime, and ParseTime throws on unreadable text.
        float fElapsed = string.IsNullOrEmpty(FreePetPickTime) ? Config.instance.GameConfig.PickPetFreeInterval
            : (float)(Config.instance.GameConfig.GetCurrentServerTime() - ParseTime(FreePetPickTime)).TotalSeconds;
        // Same end-time formula as the item pick, using the pet interval: an interval of 3600 with
        // 1000 s elapsed puts the end 2600 s ahead.
        m_fFreePetPickEndTime = Time.realtimeSinceStartup + Config.instance.GameConfig.PickPetFreeInterval - fElapsed;
    }

    /// <summary>
    /// Clamped at 0 once the end time passes. Unlike the pick durations, it is not truncated to
    /// whole seconds.
    /// </summary>
    public float CurrentFieldOfHonorRankingRewardRemainTime { get { return Mathf.Max(0, m_fFieldOfHonorRewardEndTime - Time.realtimeSinceStartup); } }

    public void SetFieldOfHonorRewardRemainTime(float fRemainTime)
    {
        // The remaining seconds are turned into an end time on the realtime clock.
        m_fFieldOfHonorRewardEndTime = Time.realtimeSinceStartup + fRemainTime;
    }

    /// <summary>
    /// 명예의 전장 재도전 대기가 끝나는 실시간
    /// </summary>
    public float FieldOfHonorWaitingEndTime { get; private set; }

    public void SetFieldOfHonorWaitingTime(float fRemainTime)
    {
        FieldOfHonorWaitingEndTime = Time.realtimeSinceStartup + fRemainTime;
    }

    public void SetRevivalCount(DateTime date, int nCount)
    {
        // Only the date part is kept, so the count is grouped by server day.
        m_revivalDate = date.Date;
        m_nRevivalCount = nCount;
    }

    /// <summary>
    /// 오늘 부활한 횟수
    /// </summary>
    public int GetRevivalCount()
    {
        // A count from an earlier day reads as 0, which resets it without a separate reset call.
        return m_revivalDate == Config.instance.GameConfig.GetCurrentServerTime().Date ? m_nRevivalCount : 0;
    }

    public void AddRevivalCount()
    {
        // Three revivals stored for yesterday read as 0 today, so this stores today with a count
        // of 1.
        SetRevivalCount(Config.instance.GameConfig.GetCurrentServerTime(), GetRevivalCount() + 1);
    }

    /// <summary>
    /// 오늘 응원한 영웅을 더한다. 날짜가 바뀌었으면 목록을 새로 시작한다.
    /// </summary>
    public void AddCheerHero(DateTime date, int nAccountHeroId)
    {
        // Only the date part is compared. The same hero id can be added twice, and it is then
        // counted twice.
        if (m_cheerDate != date.Date)
        {
            m_cheerDate = date.Date;
            // A new day empties the list before that day's first entry is added.
            CheerAccountHeroList.Clear();
        }
        CheerAccountHeroList.Add(nAccountHeroId);
    }

    public int GetCheerCount()
    {
        // Returns the length of the list as AddCheerHero last left it. No date check happens here.
        return CheerAccountHeroList.Count;
    }
    #endregion

    #region 버프
    /// <summary>
    /// 모든 버프(스킬, 영약, 재화, 길드, 보름달, 월드)에서 이 속성 값의 합
    /// </summary>
    public float GetBuffValue(Attribute attr)
    {
        // Adds every entry whose AttrId equals the attribute across the skill, elixir, gold and
        // dia lists, plus the full moon buff. Guild buffs and WorldBuff are not included. EndTime
        // is not checked, so expired entries still count until RemoveBuff runs.
        float fValue = 0;
        foreach (List<BaseBuff> list in new[] { BuffList, ElixirList, GoldBuffList, DiaBuffList })
        {
            foreach (BaseBuff buff in list)
            {
                if (buff.AttrId == (int)attr)
                    fValue += buff.Value;
            }
        }
        // The full moon buff is a single entry, and it is null when unset.
        if (FullMoonBuff != null && FullMoonBuff.AttrId == (int)attr)
            fValue += FullMoonBuff.Value;
        return fValue;
    }

    /// <summary>
    /// 스킬 버프를 건다. fRemainTime초 뒤에 끝난다.
    /// </summary>
    public void AddBuff(int nAttrId, float fValue, float fRemainTime)
    {
        // The end time is taken from the realtime clock at this call, so fRemainTime 10 ends the
        // buff 10 s later. Entries are not merged, so two buffs on the same attribute stack in
        // GetBuffValue.
        BuffList.Add(new BaseBuff(nAttrId, fValue, Time.realtimeSinceStartup + fRemainTime, EnBuffType.Skill));
    }

    /// <summary>
    /// 끝난 버프를 지운다.
    /// </summary>
    public void RemoveBuff()
    {
        float fNow = Time.realtimeSinceStartup;
        // EndTime 0 means no expiry, and such entries are kept. The elixir and guild lists and the
        // full moon buff are not pruned here.
        BuffList.RemoveAll(a => a.EndTime > 0 && a.EndTime <= fNow);
        GoldBuffList.RemoveAll(a => a.EndTime > 0 && a.EndTime <= fNow);
        DiaBuffList.RemoveAll(a => a.EndTime > 0 && a.EndTime <= fNow);
    }

    public void AddGoldBuff()
    {
        // Gold uses money buff id 1 and dia uses id 2 from Config.MoneyBuffList.
        AddMoneyBuff(1, GoldBuffList);
    }

    public void AddDiaBuff()
    {
        AddMoneyBuff(2, DiaBuffList);
    }

    private void AddMoneyBuff(int nBuffId, List<BaseBuff> list)
    {
        // The list is cleared first, so applying the buff again restarts every attribute's timer
        // instead of stacking. The id must exist in Config.MoneyBuffList.
        MoneyBuff moneyBuff = Config.instance.MoneyBuffList.Find(a => a.BuffId == nBuffId);
        list.Clear();
        // Each attribute of the table entry becomes one buff, and all of them end Duration seconds
        // from now.
        foreach (BaseBuff attr in moneyBuff.MoneyBuffAttrList)
            list.Add(new BaseBuff(attr.AttrId, attr.Value, Time.realtimeSinceStartup + moneyBuff.Duration));
    }

    /// <summary>
    /// 재화(골드/다이아) 버프를 모두 지운다.
    /// </summary>
    public void ClearGoodsBuffs()
    {
        GoldBuffList.Clear();
        DiaBuffList.Clear();
    }

    public void SetFullMonBuff(int nBuffId, float fRemainTime)
    {
        FullMoonBuffId = nBuffId;
        // global:: is needed because the FullMoonBuff property hides the type name here. An
        // unknown id is still stored in FullMoonBuffId, but the buff is cleared.
        global::FullMoonBuff data = Config.instance.FullMoonBuffList.Find(a => a.BuffId == nBuffId);
        FullMoonBuff = data == null ? null : new BaseBuff(data.AttrId, data.Value, Time.realtimeSinceStartup + fRemainTime);
    }

    /// <summary>
    /// 길드 버프. 값은 레벨의 배율(Factor)이고 버프 ID 순서로 둔다.
    /// </summary>
    public void SetGuildBuff(int nBuffId, int nLevel, float fRemainTime)
    {
        // The buff id is stored in AttrId and the level's Factor is stored as the value. Both the
        // buff id and the level must exist in Config.
        GuildBuff guildBuff = Config.instance.GuildBuffList.Find(a => a.BuffId == nBuffId);
        GuildBuffLevel level = guildBuff.GuildBuffLevelList.Find(a => a.Level == nLevel);
        // Any existing entry for this id is removed first, so setting it again replaces the entry
        // rather than stacking.
        GuildBuffList.RemoveAll(a => a.AttrId == nBuffId);
        GuildBuffList.Add(new BaseBuff(nBuffId, level.Factor, Time.realtimeSinceStartup + fRemainTime));
        // Sorting by id keeps the list in buff id order after the add.
        GuildBuffList.Sort((a, b) => a.AttrId.CompareTo(b.AttrId));
    }

    public float GetConstellationBuff(int nAttrId)
    {
        // Sums over every constellation in Config: each step's own value plus cycles 1 to MaxCycle
        // - 1. With MaxCycle 3, cycles 1 and 2 are added, and missing cycles are skipped.
        float fValue = 0;
        foreach (Constellation constellation in Config.instance.ConstellationList)
        {
            foreach (ConstellationStep step in constellation.ConstellationStepList)
            {
                fValue += step.GetBuffAttrValue(nAttrId);
                for (int nCycle = 1; nCycle < step.MaxCycle; nCycle++)
                {
                    ConstellationCycle cycle = step.GetConstellationCycle(nCycle);
                    if (cycle != null)
                        fValue += cycle.GetCycleBuffAttrValue(nAttrId);
                }
            }
        }
        return fValue;
    }

    /// <summary>
    /// 장착한 펫의 속성 값. nSource: 0 = 기본 능력치, 1 = 옵션, 2 = 둘 다.
    /// </summary>
    public float GetPetBuff(Attribute attr, int nSource)
    {
        float fValue = 0;
        // Pet slots without a pet are skipped.
        foreach (EquippedPet equippedPet in EquippedPetList)
        {
            HeroPet pet = equippedPet.HeroPet;
            if (pet == null)
                continue;
            // nSource 0 skips option values and 1 skips base values. Any other value, such as 2,
            // takes both.
            if (nSource != 1)
                fValue += GetPetBaseValue(pet, attr);
            if (nSource != 0)
                fValue += GetPetOptionValue(pet, attr);
        }
        return fValue;
    }

    private static float GetPetBaseValue(HeroPet pet, Attribute attr)
    {
        // Attributes not listed give 0.
        switch (attr)
        {
            case Attribute.PhysicalOffense: return pet.PhysicalOffense;
            case Attribute.MagicalOffense: return pet.MagicalOffense;
            case Attribute.PhysicalDefense: return pet.PhysicalDefense;
            case Attribute.MagicalDefense: return pet.MagicalDefense;
            case Attribute.Accuracy: return pet.Accuracy;
            case Attribute.MaxHp: return pet.MaxHp;
            case Attribute.Dodge: return pet.Dodge;
            case Attribute.AddDamage: return pet.AddDamage;
            case Attribute.HpPerHit: return pet.HpPerHit;
            case Attribute.HpAmp: return pet.HpAmp;
            default: return 0;
        }
    }

    private static float GetPetOptionValue(HeroPet pet, Attribute attr)
    {
        switch (attr)
        {
            // Options cover some attributes that the base switch lacks, such as DamageReflex and
            // the amp attributes. Attributes not listed give 0.
            case Attribute.Dodge: return pet.OptDodge;
            case Attribute.DamageReflex: return pet.OptDamageReflex;
            case Attribute.Critical: return pet.OptCritical;
            case Attribute.HpAmp: return pet.OptHpAmp;
            case Attribute.HpPerHit: return pet.OptHpPerHit;
            case Attribute.AddDamage: return pet.OptAddDamage;
            case Attribute.DamageReduction: return pet.OptDamageReduction;
            case Attribute.MaxHp: return pet.OptMaxHp;
            case Attribute.Accuracy: return pet.OptAccuracy;
            case Attribute.PhysicalOffenseAmp: return pet.OptPhysicalOffenseAmp;
            case Attribute.MagicalOffenseAmp: return pet.OptMagicalOffenseAmp;
            case Attribute.PhysicalDefenseAmp: return pet.OptPhysicalDefenseAmp;
            case Attribute.MagicalDefenseAmp: return pet.OptMagicalDefenseAmp;
            default: return 0;
        }
    }

    /// <summary>
    /// 숨결이 티어 이상인 탈것 숨결 수로 맞춘 가장 높은 세트. 없으면 null.
    /// </summary>
    public MountBreathEnchantSet GetCurrentMountBreathEnchantSet()
    {
        MountBreathEnchantSet current = null;
        foreach (MountBreathEnchantSet set in Config.instance.MountBreathEnchantSetList)
        {
            // Counts breaths at or above the set's tier. The highest qualifying tier wins, and
            // among equal tiers the larger BreathCount wins: with 5 breaths at tier 2 or more, a
            // tier 2 set needing 5 beats one needing 3.
            int nCount = Config.instance.MountBreathList.FindAll(a => a.CurrentTier >= set.Tier).Count;
            if (nCount >= set.BreathCount && (current == null || set.Tier > current.Tier || (set.Tier == current.Tier && set.BreathCount > current.BreathCount)))
                current = set;
        }
        return current;
    }

    /// <summary>
    /// 장착 장비의 강화/등급 세트 효과를 다시 정하고, 바뀌었으면 bNotify일 때 알린다.
    /// </summary>
    public void UpdateSetBuff(Action<string, int, ToastPosition> toast, bool bNotify = true)
    {
        EquippedGearEnchantSet enchantSet = GetEquippedGearEnchantSet();
        EquippedGearGradeSet gradeSet = GetEquippedGearGradeSet();
        int nEnchantSetId = enchantSet == null ? 0 : enchantSet.SetId;
        int nGradeSetId = gradeSet == null ? 0 : gradeSet.SetId;
        // Both set lookups run before anything is stored, and their ids are compared with the
        // stored ones before those are overwritten. 0 stands for no set.
        bool bChanged = nEnchantSetId != EnchantBuffID || nGradeSetId != GradeBuffID;
        EnchantBuffID = nEnchantSetId;
        GradeBuffID = nGradeSetId;
        // The toast shows only for a change that leaves at least one set active, so losing every
        // set is silent. UpdateCharacterStat passes no toast.
        if (bChanged && bNotify && toast != null && (nEnchantSetId > 0 || nGradeSetId > 0))
            toast(Config.instance.Dic["A03_TXT_357"], 0, ToastPosition.Center);
    }

    /// <summary>
    /// 장착 장비 수를 채운 가장 높은 강화 세트
    /// </summary>
    private EquippedGearEnchantSet GetEquippedGearEnchantSet()
    {
        EquippedGearEnchantSet current = null;
        foreach (EquippedGearEnchantSet set in Config.instance.EquippedGearEnchantSetList)
        {
            // Gear at or above the set's enchant level is counted. Among qualifying sets the
            // higher enchant level wins, and equal levels keep the earlier set in list order.
            int nCount = EquippedHeroGearList.FindAll(a => a.HeroGear != null && a.HeroGear.EnchantLevel >= set.EnchantLevel).Count;
            if (nCount >= set.Count && (current == null || set.EnchantLevel > current.EnchantLevel))
                current = set;
        }
        return current;
    }

    /// <summary>
    /// 장착 장비 수를 채운 가장 높은 등급 세트
    /// </summary>
    private EquippedGearGradeSet GetEquippedGearGradeSet()
    {
        EquippedGearGradeSet current = null;
        foreach (EquippedGearGradeSet set in Config.instance.EquippedGearGradeSetList)
        {
            // Same rule as the enchant set, applied to grade.
            int nCount = EquippedHeroGearList.FindAll(a => a.HeroGear != null && a.HeroGear.Grade >= set.Grade).Count;
            if (nCount >= set.Count && (current == null || set.Grade > current.Grade))
                current = set;
        }
        return current;
    }

    /// <summary>
    /// 적용 중인 것과 다른 강화 세트를 채웠으면 알림 표시를 한다.
    /// </summary>
    public bool CheckEnchantSetOptionNotification()
    {
        EquippedGearEnchantSet set = GetEquippedGearEnchantSet();
        // Also true when a set was lost, since 0 then differs from the stored id.
        return (set == null ? 0 : set.SetId) != EnchantBuffID;
    }

    public bool CheckGradeSetOptionNotification()
    {
        EquippedGearGradeSet set = GetEquippedGearGradeSet();
        return (set == null ? 0 : set.SetId) != GradeBuffID;
    }
    #endregion

    #region 장비/인벤토리
    private int SumEquipment(Func<HeroGear, int> value)
    {
        int nSum = 0;
        foreach (EquippedHeroGear equipped in EquippedHeroGearList)
        {
            if (equipped.HeroGear != null)
                nSum += value(equipped.HeroGear);
        }
        return nSum;
    }

    public HeroGear GetEquippedHeroGear(int nSlotId)
    {
        // Null when the slot is not in the list or holds no gear.
        EquippedHeroGear equipped = EquippedHeroGearList.Find(a => a.SlotId == nSlotId);
        return equipped == null ? null : equipped.HeroGear;
    }

    public HeroGear GetEquippedHeroGear(string sAccountHeroGearId)
    {
        // Matched by the gear's account id, with empty slots skipped.
        EquippedHeroGear equipped = EquippedHeroGearList.Find(a => a.HeroGear != null && a.HeroGear.AccountHeroGearId == sAccountHeroGearId);
        return equipped == null ? null : equipped.HeroGear;
    }

    public HeroGear GetInventoryHeroGear(string sAccountHeroGearId)
    {
        // Inventory and warehouse searches share FindHeroGear, which returns null when nothing
        // matches.
        return FindHeroGear(InventoryList, sAccountHeroGearId);
    }

    public HeroGear GetWarehouseHeroGear(string sAccountHeroGearId)
    {
        return FindHeroGear(WarehouseList, sAccountHeroGearId);
    }

    private static HeroGear FindHeroGear(List<InventorySlot> slots, string sAccountHeroGearId)
    {
        foreach (InventorySlot slot in slots)
        {
            // Slots holding something other than gear are skipped, and the first match is
            // returned.
            HeroGear heroGear = slot.SlotItem as HeroGear;
            if (heroGear != null && heroGear.AccountHeroGearId == sAccountHeroGearId)
                return heroGear;
        }
        return null;
    }

    public InventorySlot GetInventorySlot(int nSlotNo)
    {
        // Null when no slot has that number.
        return InventoryList.Find(a => a.SlotNo == nSlotNo);
    }

    /// <summary>
    /// 인벤토리에 있는 아이템 수
    /// </summary>
    public int GetInventoryItemCount(int nItemId)
    {
        int nCount = 0;
        foreach (InventorySlot slot in InventoryList)
        {
            HeroItem heroItem = slot.SlotItem as HeroItem;
            // Counts are summed over every stack of the item.
            if (heroItem != null && heroItem.ItemId == nItemId)
                nCount += slot.Count;
        }
        return nCount;
    }

    public int GetItemCount(int nItemId)
    {
        // Counts bound and unbound items alike.
        return GetInventoryItemCount(nItemId);
    }

    /// <summary>
    /// 귀속 여부(Owned)가 bOwned인 아이템 수
    /// </summary>
    public int GetItemCount(int nItemId, bool bOwned)
    {
        int nCount = 0;
        foreach (InventorySlot slot in InventoryList)
        {
            HeroItem heroItem = slot.SlotItem as HeroItem;
            // Only stacks whose Owned flag equals bOwned are counted, so the calls with true and
            // with false add up to GetItemCount(nItemId).
            if (heroItem != null && heroItem.ItemId == nItemId && heroItem.Owned == bOwned)
                nCount += slot.Count;
        }
        return nCount;
    }

    public bool IsWearable(HeroGear heroGear)
    {
        return heroGear.GetGearEquipable();
    }

    /// <summary>
    /// 전투력: 장착 장비와 장착 펫의 전투력 합
    /// </summary>
    public void UpdateBattlePower()
    {
        // Gear BattlePoint and pet BattlePower are summed, and empty slots add nothing.
        int nPower = SumEquipment(g => g.BattlePoint);
        foreach (EquippedPet equippedPet in EquippedPetList)
        {
            if (equippedPet.HeroPet != null)
                nPower += equippedPet.HeroPet.BattlePower;
        }
        BattlePower = nPower;
    }

    /// <summary>
    /// heroGear를 같은 슬롯에 끼면 될 전투력
    /// </summary>
    public int GetExpectBattlePower(HeroGear heroGear)
    {
        HeroGear current = GetEquippedHeroGear(heroGear.EquippedSlotId);
        // Swaps out whatever is in the same slot: BattlePower 1000, current gear 200 and new gear
        // 260 give 1060. An empty slot subtracts nothing. The result is only right if BattlePower
        // is current.
        return BattlePower - (current == null ? 0 : current.BattlePoint) + heroGear.BattlePoint;
    }

    /// <summary>
    /// 장착 장비가 바뀌었을 때 전투력과 세트 효과를 다시 계산한다.
    /// </summary>
    public void UpdateCharacterStat(List<EquippedHeroGear> equippedHeroGearList)
    {
        // The given list reference is taken as the equipment, then battle power and set ids are
        // recomputed in that order, without a toast.
        EquippedHeroGearList = equippedHeroGearList;
        UpdateBattlePower();
        UpdateSetBuff(null, false);
    }
    #endregion

    #region 스킬
    public AccountHeroSkill GetAccountHeroSkillBySlotId(int nSlotId)
    {
        // Null when no skill sits in that slot.
        return AccountHeroSkillList.Find(a => a.SlotId == nSlotId);
    }

    public int GetSkillIndex(AccountHeroSkill skill)
    {
        // -1 when the skill is not in the list.
        return AccountHeroSkillList.IndexOf(skill);
    }

    /// <summary>
    /// 슬롯에 장착한 스킬 수
    /// </summary>
    public int GetSkillSlotCount()
    {
        // Skills with a SlotId above 0 count as placed in a slot.
        return AccountHeroSkillList.FindAll(a => a.SlotId > 0).Count;
    }
    #endregion

    #region 기타 갱신
    public void SetCharacterId(int nHeroId)
    {
        CharacterId = nHeroId;
    }

    public void SetDia(int nDia)
    {
        Dia = nDia;
    }

    public void SetPartyDungeonReady(bool bReady)
    {
        partyDungeonReady = bReady;
    }

    public VIPLevel GetMyVIPLevel()
    {
        // Null when the table has no entry for the current VIP level.
        return Config.instance.VIPLevelList.Find(a => a.VipLevel == VIPLevel);
    }

    /// <summary>
    /// 제재 상태: 0 없음, 아니면 아직 끝나지 않은 제재의 종류 (2 = 접속 제한)
    /// </summary>
    public int IsBlocked()
    {
        DateTime now = Config.instance.GameConfig.GetCurrentServerTime();
        // The first block for this hero whose BlockTime is still ahead of the current server time
        // decides the type.
        AccountHeroBlock block = Config.instance.AccountHeroBlockList.Find(a => a.AccountHeroId == CharacterAccountId && a.BlockTime > now);
        // 0 means no active block, and expired blocks are ignored.
        return block == null ? 0 : block.Type;
    }

    public void UpdateAchieve(int nAchieveId, string sAchieveTitleKey, int nAchievePoint)
    {
        AchieveId = nAchieveId;
        AchieveTitleKey = sAchieveTitleKey;
        AchievePoint = nAchievePoint;
    }

    public void UpdateFame(int nFameId, string sFameTitleKey)
    {
        FameId = nFameId;
        FameTitleKey = sFameTitleKey;
    }

    /// <summary>
    /// 챕터의 메인 퀘스트를 모두 마쳤다.
    /// </summary>
    public void UpdateChapter(int nChapterId)
    {
        Chapter chapter = Config.instance.ChapterList.Find(a => a.ChapterId == nChapterId);
        // This writes the shared chapter entry on Config, not a field of the hero. An unknown
        // chapter id is ignored.
        if (chapter != null)
            chapter.CompletedCount = chapter.MainQuestCount;
    }

    public void UpdateOpenContinent(int nContinentId)
    {
        // The opened continent only ever moves up.
        if (nContinentId > OpenedContinentId)
            OpenedContinentId = nContinentId;
    }

    /// <summary>
    /// 결제한 다이아를 그날의 누적 충전에 더한다.
    /// </summary>
    public void UpdateChargeDia(DateTime date, int nDia)
    {
        // The daily total restarts when there was no earlier charge or the last one fell on
        // another day: 100 earlier today plus 50 gives 150, and 30 on the next day gives 30.
        if (!LastChargeTime.HasValue || LastChargeTime.Value.Date != date.Date)
            DailyAccumulateChargeDia = 0;
        DailyAccumulateChargeDia += nDia;
        // The full charge time is kept so the next call can compare its date.
        LastChargeTime = date;
    }

    /// <summary>
    /// 파티원이 잡은 몬스터를 일일 퀘스트 라운드에 센다.
    /// </summary>
    /// <summary>
    /// 오늘(date) 잡은 몬스터를 센다. 날짜가 바뀌었으면 세지 않는다.
    /// </summary>
    public void UpdateDailyQuestRound(DateTime date, int nMonsterId)
    {
        // Kills dated on a different server day are dropped, so a late report does not add to the
        // new day's round.
        if (date.Date == Config.instance.GameConfig.GetCurrentServerTime().Date)
            UpdateDailyQuestRound(nMonsterId);
    }

    public void UpdateDailyQuestRound(int nMonsterId)
    {
        // Nothing is counted without a daily quest or a current round.
        if (DailyQuest == null || DailyQuest.CurrentRound == null)
            return;
        DailyQuestRound round = DailyQuest.CurrentRound;
        // Only kills of the current round's monster count, and the count stops at MonsterCount.
        if (round.MonsterId == nMonsterId && round.MonsterKillCount < round.MonsterCount)
            round.MonsterKillCount++;
    }

    /// <summary>
    /// These counters only go up. Apart from construction, nothing in this class sets them back.
    /// </summary>
    public void AddMonsterkillCount() { MonsterKillCount++; }
    public void AddBossMonsterKillCount() { BossMonsterKillCount++; }
    public void AddDailyMonsterKillCount() { dailyMonsterKillCount++; }
    public void AddComposeSuccessCount() { ComposeSuccessCount++; }
    public void AddDifficulty1DungeonClearCount() { Difficulty1DungeonClearCount++; }
    public void AddDifficulty2DungeonClearCount() { Difficulty2DungeonClearCount++; }
    public void AddDifficulty3DungeonClearCount() { Difficulty3DungeonClearCount++; }
    #endregion
}
