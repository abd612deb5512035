/*
 * Declares the part of the partial Config class that holds one settable property per game-data
 * table. Tables with many rows are List<T> properties initialised to empty lists, so enumerating
 * one before it is filled yields zero rows instead of throwing. Single-record tables such as
 * AbyssTower, Arena or TradeShip are plain object properties that stay null until assigned. The
 * properties carry no logic of their own: nothing here validates, sorts, indexes or links the
 * rows.
 */
using System.Collections.Generic;

/// <summary>
/// Config piece: the game-data tables that the intro fills from the downloaded game data (empty until then).
/// </summary>
public partial class Config
{
    /// <summary>
    /// As a single-object property, AbyssTower defaults to null, so a reader running before
    /// assignment gets null, unlike the list properties, which start empty.
    /// </summary>
    public AbyssTower AbyssTower { get; set; }
    /// <summary>
    /// Each list initialiser runs once when a Config is constructed. Assigning a new list through
    /// the public setter swaps the reference, so code that kept the earlier list keeps its old
    /// contents, while Add on the current list is seen by every later reader of the property.
    /// </summary>
    public List<AccountHeroBlock> AccountHeroBlockList { get; set; } = new List<AccountHeroBlock>();
    public List<AccumulateChargeEntry> AccumulateChargeEntryList { get; set; } = new List<AccumulateChargeEntry>();
    public List<AccumulateConsumeEntry> AccumulateConsumeEntryList { get; set; } = new List<AccumulateConsumeEntry>();
    public List<AccumulateLoginReward> AccumulateLoginRewardList { get; set; } = new List<AccumulateLoginReward>();
    /// <summary>
    /// AchieveList and AchieveMasterList are separate lists of different types; nothing in this
    /// class ties a row of one to a row of the other.
    /// </summary>
    public List<Achieve> AchieveList { get; set; } = new List<Achieve>();
    public List<AchieveMaster> AchieveMasterList { get; set; } = new List<AchieveMaster>();
    public List<AchieveTrophyBuff> AchieveTrophyBuffList { get; set; } = new List<AchieveTrophyBuff>();
    public List<AchieveTrophy> AchieveTrophyList { get; set; } = new List<AchieveTrophy>();
    /// <summary>
    /// ActualTraining, AnkouTomb, Arena and ArenaStatue are four single-record tables in a row,
    /// each null until assigned, so any reader that can run before loading has to allow for null.
    /// </summary>
    public ActualTraining ActualTraining { get; set; }
    public AnkouTomb AnkouTomb { get; set; }
    public Arena Arena { get; set; }
    public ArenaStatue ArenaStatue { get; set; }
    /// <summary>
    /// AttrList holds Attr rows; the CharacterStatAttr enum is a separate type and nothing here
    /// maps its values onto these rows.
    /// </summary>
    public List<Attr> AttrList { get; set; } = new List<Attr>();
    public List<Banners> BannersList { get; set; } = new List<Banners>();
    public List<BeadLevel> BeadLevelList { get; set; } = new List<BeadLevel>();
    public List<BeadMakeStep> BeadMakeStepList { get; set; } = new List<BeadMakeStep>();
    public List<BeadSocketExtendRecipe> BeadSocketExtendRecipeList { get; set; } = new List<BeadSocketExtendRecipe>();
    /// <summary>
    /// BossAnnihilation and BossSlayerEvent follow the same single-object pattern: one shared
    /// instance per Config rather than a list.
    /// </summary>
    public BossAnnihilation BossAnnihilation { get; set; }
    public BossSlayerEvent BossSlayerEvent { get; set; }
    public List<ChaoticStep> ChaoticStepList { get; set; } = new List<ChaoticStep>();
    public List<Chapter> ChapterList { get; set; } = new List<Chapter>();
    /// <summary>
    /// Rows are CharacterLevel objects, each carrying its own CharacterId and Level; the list
    /// enforces no order or uniqueness, so finding the row for one character at one level means
    /// matching both values, and if the data held a duplicate pair, which one is found depends on
    /// the search used.
    /// </summary>
    public List<CharacterLevel> CharacterLevelList { get; set; } = new List<CharacterLevel>();
    /// <summary>
    /// The ChargeMasterEvent constructor reads Config.instance.Dic for its name and description
    /// keys and parses four time strings, so an instance for this property can only be built once
    /// that dictionary holds both keys and the strings match its exact pattern.
    /// </summary>
    public ChargeMasterEvent ChargeMasterEvent { get; set; }
    /// <summary>
    /// ChatBanWordList and NameBanWordList further down both hold BanWord rows but are separate
    /// lists, so an entry added to one does not appear in the other.
    /// </summary>
    public List<BanWord> ChatBanWordList { get; set; } = new List<BanWord>();
    public List<Constellation> ConstellationList { get; set; } = new List<Constellation>();
    public ConsumeMasterEvent ConsumeMasterEvent { get; set; }
    public List<Continent> ContinentList { get; set; } = new List<Continent>();
    public List<ContinuationChargeEntry> ContinuationChargeEntryList { get; set; } = new List<ContinuationChargeEntry>();
    public List<ContinuationLoginRewardItem> ContinuationLoginRewardItemList { get; set; } = new List<ContinuationLoginRewardItem>();
    public List<CostumeCollectionBuff> CostumeCollectionBuffList { get; set; } = new List<CostumeCollectionBuff>();
    public List<CostumeCollectionEntry> CostumeCollectionEntryList { get; set; } = new List<CostumeCollectionEntry>();
    /// <summary>
    /// The costume tables are split across CostumeCollection, its buffs and entries, Costume,
    /// products, product masters, series and types; each is its own list and none holds references
    /// to another here.
    /// </summary>
    public List<CostumeCollection> CostumeCollectionList { get; set; } = new List<CostumeCollection>();
    public List<Costume> CostumeList { get; set; } = new List<Costume>();
    public List<CostumeProduct> CostumeProductList { get; set; } = new List<CostumeProduct>();
    public List<CostumeProductMaster> CostumeProductMasterList { get; set; } = new List<CostumeProductMaster>();
    public List<CostumeSeries> CostumeSeriesList { get; set; } = new List<CostumeSeries>();
    public List<CostumeType> CostumeTypeList { get; set; } = new List<CostumeType>();
    /// <summary>
    /// CursedDock is a single object like the ones above, null until assigned even while the lists
    /// around it already hold rows.
    /// </summary>
    public CursedDock CursedDock { get; set; }
    public List<DailyAccessReward> DailyAccessRewardList { get; set; } = new List<DailyAccessReward>();
    public List<DailyActiveEntry> DailyActiveEntryList { get; set; } = new List<DailyActiveEntry>();
    public List<DailyActiveReward> DailyActiveRewardList { get; set; } = new List<DailyActiveReward>();
    public List<DailyChargeEntry> DailyChargeEntryList { get; set; } = new List<DailyChargeEntry>();
    public List<DailyExchangeProduct> DailyExchangeProductList { get; set; } = new List<DailyExchangeProduct>();
    public List<DailyQuestRewardItem> DailyQuestRewardItemList { get; set; } = new List<DailyQuestRewardItem>();
    public List<DailyQuestReward> DailyQuestRewardList { get; set; } = new List<DailyQuestReward>();
    public List<DailyQuestRoundRewardItem> DailyQuestRoundRewardItemList { get; set; } = new List<DailyQuestRoundRewardItem>();
    public List<DailyQuestRoundReward> DailyQuestRoundRewardList { get; set; } = new List<DailyQuestRoundReward>();
    /// <summary>
    /// Day30DiaRewardEvent and Day30RewardEvent are two distinct types held in two properties, so
    /// each can be set or left null on its own.
    /// </summary>
    public Day30DiaRewardEvent Day30DiaRewardEvent { get; set; }
    public Day30RewardEvent Day30RewardEvent { get; set; }
    /// <summary>
    /// DeadTipHighLevelEntryList and DeadTipLowLevelEntryList are separate lists;
    /// HeroLevelDeadTipHighLevelEntryList further down is a third, distinct table.
    /// </summary>
    public List<DeadTipHighLevelEntry> DeadTipHighLevelEntryList { get; set; } = new List<DeadTipHighLevelEntry>();
    public List<DeadTipLowLevelEntry> DeadTipLowLevelEntryList { get; set; } = new List<DeadTipLowLevelEntry>();
    public List<DefaultCharacter> DefaultCharacterList { get; set; } = new List<DefaultCharacter>();
    public DungeonKingEvent DungeonKingEvent { get; set; }
    public List<Elemental> ElementalList { get; set; } = new List<Elemental>();
    public List<EquippedGearEnchantSet> EquippedGearEnchantSetList { get; set; } = new List<EquippedGearEnchantSet>();
    public List<EquippedGearGradeSet> EquippedGearGradeSetList { get; set; } = new List<EquippedGearGradeSet>();
    public List<Event> EventList { get; set; } = new List<Event>();
    public List<ExpDungeonClearGrade> ExpDungeonClearGradeList { get; set; } = new List<ExpDungeonClearGrade>();
    public List<ExpDungeon> ExpDungeonList { get; set; } = new List<ExpDungeon>();
    /// <summary>
    /// The property name FOH differs from its type, FieldOfHonor; code reaches this table as FOH.
    /// </summary>
    public FieldOfHonor FOH { get; set; }
    public FallenCity FallenCity { get; set; }
    public List<Fame> FameList { get; set; } = new List<Fame>();
    public List<FameTrophyBuff> FameTrophyBuffList { get; set; } = new List<FameTrophyBuff>();
    public List<FameTrophy> FameTrophyList { get; set; } = new List<FameTrophy>();
    public FirstChargeEvent FirstChargeEvent { get; set; }
    public List<FreeCharge> FreeChargeList { get; set; } = new List<FreeCharge>();
    public List<FullMoonBuff> FullMoonBuffList { get; set; } = new List<FullMoonBuff>();
    public List<GameTip> GameTipList { get; set; } = new List<GameTip>();
    public List<GearAttrEnchantLevelInheritRecipe> GearAttrEnchantLevelInheritRecipeList { get; set; } = new List<GearAttrEnchantLevelInheritRecipe>();
    public List<GearAttrEnchantRecipe> GearAttrEnchantRecipeList { get; set; } = new List<GearAttrEnchantRecipe>();
    public List<GearAttr> GearAttrList { get; set; } = new List<GearAttr>();
    public List<GearComposeRecipe> GearComposeRecipeList { get; set; } = new List<GearComposeRecipe>();
    public List<GearDisassembleResult> GearDisassembleResultList { get; set; } = new List<GearDisassembleResult>();
    public List<GearElementalChangeRecipe> GearElementalChangeRecipeList { get; set; } = new List<GearElementalChangeRecipe>();
    public List<GearElementalEnchantRecipe> GearElementalEnchantRecipeList { get; set; } = new List<GearElementalEnchantRecipe>();
    public List<GearElementalLevelInheritRecipe> GearElementalLevelInheritRecipeList { get; set; } = new List<GearElementalLevelInheritRecipe>();
    public List<GearElementalLevel> GearElementalLevelList { get; set; } = new List<GearElementalLevel>();
    public List<GearEnchantLevelAttr> GearEnchantLevelAttrList { get; set; } = new List<GearEnchantLevelAttr>();
    public List<GearEnchantLevelInheritRecipe> GearEnchantLevelInheritRecipeList { get; set; } = new List<GearEnchantLevelInheritRecipe>();
    public List<GearEnchantRecipe> GearEnchantRecipeList { get; set; } = new List<GearEnchantRecipe>();
    /// <summary>
    /// GearList holds the Gear rows; the many gear recipe, attr and level lists around it are
    /// separate tables, and any joining between them happens outside this class.
    /// </summary>
    public List<Gear> GearList { get; set; } = new List<Gear>();
    public List<GearOptionAttr> GearOptionAttrList { get; set; } = new List<GearOptionAttr>();
    public List<GearRuneEnchantRecipe> GearRuneEnchantRecipeList { get; set; } = new List<GearRuneEnchantRecipe>();
    public List<GearRuneEnchantSetting> GearRuneEnchantSettingList { get; set; } = new List<GearRuneEnchantSetting>();
    public List<GearRune> GearRuneList { get; set; } = new List<GearRune>();
    public List<GearTier> GearTierList { get; set; } = new List<GearTier>();
    public List<GearTranscendRecipe> GearTranscendRecipeList { get; set; } = new List<GearTranscendRecipe>();
    public List<GearType> GearTypeList { get; set; } = new List<GearType>();
    public List<GearTypeRune> GearTypeRuneList { get; set; } = new List<GearTypeRune>();
    public List<GearUltimateAttr> GearUltimateAttrList { get; set; } = new List<GearUltimateAttr>();
    /// <summary>
    /// GearUltimateNormalEnchantRecipe is a single object rather than a list, while its results
    /// next to it form a list; the recipe stays null until assigned even when the result list
    /// already has rows.
    /// </summary>
    public GearUltimateNormalEnchantRecipe GearUltimateNormalEnchantRecipe { get; set; }
    public List<GearUltimateNormalEnchantResult> GearUltimateNormalEnchantResultList { get; set; } = new List<GearUltimateNormalEnchantResult>();
    public List<GoldDungeon> GoldDungeonList { get; set; } = new List<GoldDungeon>();
    public GouthanMine GouthanMine { get; set; }
    public List<Grade> GradeList { get; set; } = new List<Grade>();
    public List<GrowthEntry> GrowthEntryList { get; set; } = new List<GrowthEntry>();
    /// <summary>
    /// GuildBattlefield and GuildBattlefieldStatue are separate single objects, each null until
    /// assigned, while the guild buff, donation, dungeon, member grade and product tables after
    /// them are lists.
    /// </summary>
    public GuildBattlefield GuildBattlefield { get; set; }
    public GuildBattlefieldStatue GuildBattlefieldStatue { get; set; }
    public List<GuildBuff> GuildBuffList { get; set; } = new List<GuildBuff>();
    public List<GuildDonationEntry> GuildDonationEntryList { get; set; } = new List<GuildDonationEntry>();
    public List<GuildDungeon> GuildDungeonList { get; set; } = new List<GuildDungeon>();
    public List<GuildMemberGrade> GuildMemberGradeList { get; set; } = new List<GuildMemberGrade>();
    public List<GuildProduct> GuildProductList { get; set; } = new List<GuildProduct>();
    public List<HelpEntry> HelpEntryList { get; set; } = new List<HelpEntry>();
    public List<HeroAdvanceQuest> HeroAdvanceQuestList { get; set; } = new List<HeroAdvanceQuest>();
    public List<HeroLevelDeadTipHighLevelEntry> HeroLevelDeadTipHighLevelEntryList { get; set; } = new List<HeroLevelDeadTipHighLevelEntry>();
    /// <summary>
    /// HeroLevelGrowthEntryList and GrowthEntryList above are different element types kept in
    /// separate properties.
    /// </summary>
    public List<HeroLevelGrowthEntry> HeroLevelGrowthEntryList { get; set; } = new List<HeroLevelGrowthEntry>();
    public List<HeroLevelReward> HeroLevelRewardList { get; set; } = new List<HeroLevelReward>();
    public List<HeroSetGear> HeroSetGearList { get; set; } = new List<HeroSetGear>();
    public List<HeroSkill> HeroSkillList { get; set; } = new List<HeroSkill>();
    public List<ImageResource> ImageResourceList { get; set; } = new List<ImageResource>();
    public List<InAppProduct> InAppProductList { get; set; } = new List<InAppProduct>();
    public List<InventorySlotExtendRecipe> InventorySlotExtendRecipeList { get; set; } = new List<InventorySlotExtendRecipe>();
    public List<Item> ItemList { get; set; } = new List<Item>();
    public List<ItemType> ItemTypeList { get; set; } = new List<ItemType>();
    /// <summary>
    /// JobBattlefield through LevelUpPackageEvent3 are five single-object tables;
    /// LevelUpPackageEvent, LevelUpPackageEvent2 and LevelUpPackageEvent3 are three distinct types,
    /// so each is assigned and read on its own.
    /// </summary>
    public JobBattlefield JobBattlefield { get; set; }
    public LevelUpMasterEvent LevelUpMasterEvent { get; set; }
    public LevelUpPackageEvent LevelUpPackageEvent { get; set; }
    public LevelUpPackageEvent2 LevelUpPackageEvent2 { get; set; }
    public LevelUpPackageEvent3 LevelUpPackageEvent3 { get; set; }
    public List<LinkPlace> LinkPlaceList { get; set; } = new List<LinkPlace>();
    public List<Location> LocationList { get; set; } = new List<Location>();
    public LuckyBagEvent LuckyBagEvent { get; set; }
    public List<MagicPowderExchangeProduct> MagicPowderExchangeProductList { get; set; } = new List<MagicPowderExchangeProduct>();
    public List<MainQuestAdjustToken> MainQuestAdjustTokenList { get; set; } = new List<MainQuestAdjustToken>();
    public MarbleRecipe MarbleRecipe { get; set; }
    public List<MarketCategory> MarketCategoryList { get; set; } = new List<MarketCategory>();
    public List<MenuActivation> MenuActivationList { get; set; } = new List<MenuActivation>();
    public List<MoneyBuff> MoneyBuffList { get; set; } = new List<MoneyBuff>();
    /// <summary>
    /// MonsterList holds Monster rows, the same type that CharacterMonitorMonsterObject exposes as
    /// monsterData; nothing in this class ties the two together.
    /// </summary>
    public List<Monster> MonsterList { get; set; } = new List<Monster>();
    public List<MountAdditionalEnchant> MountAdditionalEnchantList { get; set; } = new List<MountAdditionalEnchant>();
    public List<MountBreathEnchantSet> MountBreathEnchantSetList { get; set; } = new List<MountBreathEnchantSet>();
    public List<MountBreath> MountBreathList { get; set; } = new List<MountBreath>();
    public List<MountTier> MountTierList { get; set; } = new List<MountTier>();
    public List<BanWord> NameBanWordList { get; set; } = new List<BanWord>();
    /// <summary>
    /// NewServerEvent is a single object while NewServerEventRewardEntryList next to it is a list
    /// of reward entries.
    /// </summary>
    public NewServerEvent NewServerEvent { get; set; }
    public List<NewServerEventRewardEntry> NewServerEventRewardEntryList { get; set; } = new List<NewServerEventRewardEntry>();
    public List<Pattern> PatternList { get; set; } = new List<Pattern>();
    public List<PetCollectionBuff> PetCollectionBuffList { get; set; } = new List<PetCollectionBuff>();
    public List<PetCollectionEntry> PetCollectionEntryList { get; set; } = new List<PetCollectionEntry>();
    public List<PetCollection> PetCollectionList { get; set; } = new List<PetCollection>();
    public List<PetEquippedSlotExtendRecipe> PetEquippedSlotExtendRecipeList { get; set; } = new List<PetEquippedSlotExtendRecipe>();
    /// <summary>
    /// PetInstanceList and PetList hold different element types, PetInstance and Pet, in separate
    /// lists.
    /// </summary>
    public List<PetInstance> PetInstanceList { get; set; } = new List<PetInstance>();
    public List<Pet> PetList { get; set; } = new List<Pet>();
    public List<PetPhase> PetPhaseList { get; set; } = new List<PetPhase>();
    public List<PickAvailableCostume> PickAvailableCostumeList { get; set; } = new List<PickAvailableCostume>();
    public List<PickAvailableProduct> PickAvailableProductList { get; set; } = new List<PickAvailableProduct>();
    public List<PickPetAvailableProduct> PickPetAvailableProductList { get; set; } = new List<PickPetAvailableProduct>();
    public List<PickPointExchangeProduct> PickPointExchangeProductList { get; set; } = new List<PickPointExchangeProduct>();
    /// <summary>
    /// PurchaseProductBuyCountList and PurchaseProductList are separate tables of different row
    /// types.
    /// </summary>
    public List<PurchaseProductBuyCount> PurchaseProductBuyCountList { get; set; } = new List<PurchaseProductBuyCount>();
    public List<PurchaseProduct> PurchaseProductList { get; set; } = new List<PurchaseProduct>();
    public List<PvpMode> PvpModeList { get; set; } = new List<PvpMode>();
    public List<Recipe> RecipeList { get; set; } = new List<Recipe>();
    /// <summary>
    /// SecretChamber sits among lists as a single object; its null default differs from the
    /// empty-list default of SharingEventList next to it.
    /// </summary>
    public SecretChamber SecretChamber { get; set; }
    public List<SharingEvent> SharingEventList { get; set; } = new List<SharingEvent>();
    public List<SkyDungeonClearGrade> SkyDungeonClearGradeList { get; set; } = new List<SkyDungeonClearGrade>();
    public List<SkyDungeon> SkyDungeonList { get; set; } = new List<SkyDungeon>();
    public List<StatWeightingFactor> StatWeightingFactorList { get; set; } = new List<StatWeightingFactor>();
    public List<Store> StoreList { get; set; } = new List<Store>();
    public List<StoryDungeonAdditionalEnter> StoryDungeonAdditionalEnterList { get; set; } = new List<StoryDungeonAdditionalEnter>();
    public List<StoryDungeonClearGrade> StoryDungeonClearGradeList { get; set; } = new List<StoryDungeonClearGrade>();
    /// <summary>
    /// SuperCashbackEvent is another single-object table, null until assigned.
    /// </summary>
    public SuperCashbackEvent SuperCashbackEvent { get; set; }
    public List<SuppressionQuestRoundReward> SuppressionQuestRoundRewardList { get; set; } = new List<SuppressionQuestRoundReward>();
    public List<SystemMessage> SystemMessageList { get; set; } = new List<SystemMessage>();
    public List<TaskEntry> TaskEntryList { get; set; } = new List<TaskEntry>();
    public TeamBattlefield TeamBattlefield { get; set; }
    /// <summary>
    /// Each tournament arena stage, Final here and Trial below, pairs one single-object settings
    /// table with three lists for ranking rewards, resurrections and rewards; the two stages share
    /// no property.
    /// </summary>
    public TournamentArenaFinal TournamentArenaFinal { get; set; }
    public List<TournamentArenaFinalRankingReward> TournamentArenaFinalRankingRewardList { get; set; } = new List<TournamentArenaFinalRankingReward>();
    public List<TournamentArenaFinalResurrection> TournamentArenaFinalResurrectionList { get; set; } = new List<TournamentArenaFinalResurrection>();
    public List<TournamentArenaFinalReward> TournamentArenaFinalRewardList { get; set; } = new List<TournamentArenaFinalReward>();
    public TournamentArenaTrial TournamentArenaTrial { get; set; }
    public List<TournamentArenaTrialRankingReward> TournamentArenaTrialRankingRewardList { get; set; } = new List<TournamentArenaTrialRankingReward>();
    public List<TournamentArenaTrialResurrection> TournamentArenaTrialResurrectionList { get; set; } = new List<TournamentArenaTrialResurrection>();
    public List<TournamentArenaTrialReward> TournamentArenaTrialRewardList { get; set; } = new List<TournamentArenaTrialReward>();
    /// <summary>
    /// TradeShip is the last single-object table in this class; every property after it is a list
    /// that starts empty.
    /// </summary>
    public TradeShip TradeShip { get; set; }
    public List<Tradition> TraditionList { get; set; } = new List<Tradition>();
    /// <summary>
    /// UltimateAwakeLevelAttrList, UltimateAwakeLevelList and UltimateAwakeRecipeList are three
    /// separate tables; a level row and its attr rows are not linked by this class.
    /// </summary>
    public List<UltimateAwakeLevelAttr> UltimateAwakeLevelAttrList { get; set; } = new List<UltimateAwakeLevelAttr>();
    public List<UltimateAwakeLevel> UltimateAwakeLevelList { get; set; } = new List<UltimateAwakeLevel>();
    public List<UltimateAwakeRecipe> UltimateAwakeRecipeList { get; set; } = new List<UltimateAwakeRecipe>();
    /// <summary>
    /// The UltimateEnchant, UltimateGearCompose and UltimateGem lists that follow are likewise
    /// independent tables, each empty until loaded.
    /// </summary>
    public List<UltimateEnchantRecipe> UltimateEnchantRecipeList { get; set; } = new List<UltimateEnchantRecipe>();
    public List<UltimateEnchantResult> UltimateEnchantResultList { get; set; } = new List<UltimateEnchantResult>();
    public List<UltimateGearComposeProtectionRecipe> UltimateGearComposeProtectionRecipeList { get; set; } = new List<UltimateGearComposeProtectionRecipe>();
    public List<UltimateGearComposeRecipe> UltimateGearComposeRecipeList { get; set; } = new List<UltimateGearComposeRecipe>();
    public List<UltimateGemCreateRecipe> UltimateGemCreateRecipeList { get; set; } = new List<UltimateGemCreateRecipe>();
    public List<UltimateGemEnchantRecipe> UltimateGemEnchantRecipeList { get; set; } = new List<UltimateGemEnchantRecipe>();
    public List<UltimateGemExtractRecipe> UltimateGemExtractRecipeList { get; set; } = new List<UltimateGemExtractRecipe>();
    /// <summary>
    /// VIPLevelList holds VIPLevel rows; like every list here it starts empty.
    /// </summary>
    public List<VIPLevel> VIPLevelList { get; set; } = new List<VIPLevel>();
    /// <summary>
    /// WarehouseSlotExtendRecipeList closes the table set; InventorySlotExtendRecipeList and
    /// PetEquippedSlotExtendRecipeList above are separate recipe tables of their own types.
    /// </summary>
    public List<WarehouseSlotExtendRecipe> WarehouseSlotExtendRecipeList { get; set; } = new List<WarehouseSlotExtendRecipe>();
}
