/*
 * Copies one game-data payload into the client's in-memory tables on Config.instance, in a single
 * pass that returns nothing. Each flat array in the payload becomes a list of model objects. Rows
 * that carry a parent id (buffs, levels, rewards, positions, entries) are attached with List.Find
 * to a parent list built earlier in the same pass, so a parent block must always stay above its
 * children. A few lists are sorted after loading. Most Config lists are assigned fresh, so a
 * second call replaces the earlier tables instead of adding to them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.UI;
using ClientCommon;
using WebCommon;

public partial class IntroController : ViewController {

	/// <summary>
	/// Runs strictly top to bottom. If an exception is thrown partway, for example by a malformed
	/// timestamp, an unmatched parent id or an out-of-range tradition id, the pass stops there. The
	/// Config tables assigned before that point already hold the new data, and those after it keep
	/// whatever they held before.
	/// </summary>
	private void ParseGameData(WPDGameDatas gameData){
		// Builds the settings object from gameData.gameConfig. ServerTime is parsed with the exact
		// pattern "yyyy-MM-dd HH:mm:ss zzz" and the current culture. Taking .DateTime then drops
		// the offset, so a string ending in "+09:00" keeps its clock digits unchanged with Kind
		// Unspecified. Any other layout throws FormatException before anything else is stored.
		// Some targets are named differently from their sources: ChattingDelayTime reads
		// chattingMinInterval, ShuffleItemId and ShuffleItemCount read the
		// costumeCollectionShuffle fields, and MonsterReturnDistance is narrowed to float.
		Config.instance.GameConfig = new GameConfig{
			ElementalLevelWeightingFactor = gameData.gameConfig.elementalLevelWeightingFactor
			, DailyQuestRoundCount = gameData.gameConfig.dailyQuestRoundCount
			, SuppressionQuestRoundCount = gameData.gameConfig.suppressionQuestRoundCount
			, StoryDungeonEnterCount = gameData.gameConfig.storyDungeonEnterCount
			, StoryDungeonLimitTime = gameData.gameConfig.storyDungeonLimitTime
			, StoryDungeonRewardDuration = gameData.gameConfig.storyDungeonRewardDuration
			, ServerTime = DateTimeOffset.ParseExact(gameData.gameConfig.serverTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime
			, TrainingStartDelayTime = gameData.gameConfig.trainingStartDelayTime
			, TrainingTimeMaxAmount = gameData.gameConfig.trainingTimeMaxAmount
			, Training2xExpInterval = gameData.gameConfig.training2xExpInterval
			, Training2xExpGold = gameData.gameConfig.training2xExpGold
			, Training4xExpInterval = gameData.gameConfig.training4xExpInterval
			, Training4xExpUnOwnDia = gameData.gameConfig.training4xExpUnOwnDia
			, PickWarehouseSlotCount = gameData.gameConfig.pickWarehouseSlotCount
			, PickFreeInterval = gameData.gameConfig.pickFreeInterval
			, Pick1xUnOwnDia = gameData.gameConfig.pick1xUnOwnDia
			, Pick10xUnOwnDia = gameData.gameConfig.pick10xUnOwnDia
			, PickGear1xUnOwnDia = gameData.gameConfig.pickGear1xUnOwnDia
			, PickGear10xUnOwnDia = gameData.gameConfig.pickGear10xUnOwnDia
			, MaxFriendCount = gameData.gameConfig.maxFriendCount
			, MaxEnemyFriendCount = gameData.gameConfig.maxEnemyFriendCount
			, MaxBlockFriendCount = gameData.gameConfig.maxBlockFriendCount
			, TradeRequestDuration = gameData.gameConfig.tradeRequestDuration
			, TradeSlotCount = gameData.gameConfig.tradeSlotCount
			, MarketRegistLimitCount = gameData.gameConfig.marketRegistLimitCount
			, ResurrectionUnOwnDia = gameData.gameConfig.resurrectionUnOwnDia
			, DailyQuestRoundClearUnOwnDia = gameData.gameConfig.dailyQuestRoundClearUnOwnDia
			, DailyQuestStarGradeUpGold = gameData.gameConfig.dailyQuestStarGradeUpGold
			, DailyQuestClearUnOwnDiaPerRound = gameData.gameConfig.dailyQuestClearUnOwnDiaPerRound
			, SuppressionQuestRewardOwnDia = gameData.gameConfig.suppressionQuestRewardOwnDia
			, MaxDailyGoldBarUseCount = gameData.gameConfig.maxDailyGoldBarUseCount
			, PartyMemberMaxCount = gameData.gameConfig.partyMemberMaxCount
			, PartyRequestReceiveMaxCount = gameData.gameConfig.partyRequestReceiveMaxCount
			, SurroundingPartyMaxCount = gameData.gameConfig.surroundingPartyMaxCount
			, SurroundingUserMaxCount = gameData.gameConfig.surroundingUserMaxCount
			, PraiseTotalGoldExp = gameData.gameConfig.praiseTotalGoldExp
			, PraiseTotalGoldFame = gameData.gameConfig.praiseTotalGoldFame
			, PraiseUnOwnDiaExp = gameData.gameConfig.praiseUnOwnDiaExp
			, PraiseUnOwnDiaFame = gameData.gameConfig.praiseUnOwnDiaFame
			, FlyRequiredMainQuestId = gameData.gameConfig.flyRequiredMainQuestId
			, MountEnchantRequiredMainQuestId = gameData.gameConfig.mountEnchantRequiredMainQuestId
			, PraiseTotalGold = gameData.gameConfig.praiseTotalGold
			, PraiseUnOwnDia = gameData.gameConfig.praiseUnOwnDia
			, TownWaitingPkPointDecInterval = gameData.gameConfig.townWaitingPkPointDecInterval
			, TownWaitingPkPointDecAmount = gameData.gameConfig.townWaitingPkPointDecAmount
			, BeadInventorySlotCount = gameData.gameConfig.beadInventorySlotCount
			, BeadSocketCount = gameData.gameConfig.beadSocketCount
			, BeadMakeStepChangeUnOwnDia = gameData.gameConfig.beadMakeStepChangeUnOwnDia
			, PickPetWarehouseSlotCount = gameData.gameConfig.pickPetWarehouseSlotCount
			, PetInventorySlotCount = gameData.gameConfig.petInventorySlotCount
			, PetEquipSlotCount = gameData.gameConfig.petEquipSlotCount
			, PickPetFreeInterval = gameData.gameConfig.pickPetFreeInterval
			, PickPet1xUnOwnDia = gameData.gameConfig.pickPet1xUnOwnDia
			, PickPet10xUnOwnDia = gameData.gameConfig.pickPet10xUnOwnDia
			, PickCostume1xUnOwnDia = gameData.gameConfig.pickCostume1xUnOwnDia
			, PickCostume10xUnOwnDia = gameData.gameConfig.pickCostume10xUnOwnDia
			, GuildRequiredMainQuestId = gameData.gameConfig.guildRequiredMainQuestId
			, GuildExecutiveMemberCount = gameData.gameConfig.guildExecutiveMemberCount
			, GuildMemberMaxCount = gameData.gameConfig.guildMemberMaxCount
			, GuildMakeRequiredHeroLevel = gameData.gameConfig.guildMakeRequiredHeroLevel
			, GuildMakeRequiredOwnGold = gameData.gameConfig.guildMakeRequiredOwnGold
			, GuildBuffLevelMax = gameData.gameConfig.guildBuffLevelMax
			, MarketFeeRate = gameData.gameConfig.marketFeeRate
			, TakeoffMotionDuration = gameData.gameConfig.takeoffMotionDuration
			, HelpDisplayDuration = gameData.gameConfig.helpDisplayDuration
			, HelpDisplayInterval = gameData.gameConfig.helpDisplayInterval
			, PartyDungeonAdInterval = gameData.gameConfig.partyDungeonAdInterval
			, EssenceExchangeDuration = gameData.gameConfig.essenceExchangeDuration
			, EssenceExchangeRoundCount = gameData.gameConfig.essenceExchangeRoundCount
			, InventorySlotMaxCount = gameData.gameConfig.inventorySlotMaxCount
			, WarehouseSlotMaxCount = gameData.gameConfig.warehouseSlotMaxCount
			, MonsterReturnDistance = (float)gameData.gameConfig.monsterReturnDistance
			, GuildJoinInterval = gameData.gameConfig.guildJoinInterval
			, GearRuneInheritGold = gameData.gameConfig.gearRuneInheritGold
			, GearRuneInheritGoldRate = gameData.gameConfig.gearRuneInheritGoldRate
			, GearRuneInheritUnOwnDia = gameData.gameConfig.gearRuneInheritUnOwnDia
			, GearComposeBlessRate1 = gameData.gameConfig.gearComposeBlessRate1
			, GearComposeBlessRate2 = gameData.gameConfig.gearComposeBlessRate2
			, GearComposeBlessRate3 = gameData.gameConfig.gearComposeBlessRate3
			, HeroHighLevelMinLevel = gameData.gameConfig.heroHighLevelMinLevel
			, FpRecoveryAmount = gameData.gameConfig.fpRecoveryAmount
			, FpRecoveryInterval = gameData.gameConfig.fpRecoveryInterval
			, NameRegex = gameData.gameConfig.nameRegex
			, GuildNameRegex = gameData.gameConfig.guildNameRegex
			, GuildBreakUpDelayTime = gameData.gameConfig.guildBreakUpDelayTime
			, GuildBreakUpInformInterval = gameData.gameConfig.guildBreakUpInformInterval
			, AutomaticHpPotionCoolTime = gameData.gameConfig.automaticHpPotionCoolTime
			, ManualHpPotionCoolTime = gameData.gameConfig.manualHpPotionCoolTime
			, PartyInvitationLifetime = gameData.gameConfig.partyInvitationLifetime
			, PartyInvitationPopupDisplayed = gameData.gameConfig.partyInvitationPopUpDisplayed
			, MarketPetSaleable = gameData.gameConfig.marketPetSaleable
			, LanguageChatEnabled = gameData.gameConfig.languageChatEnabled
			, AutoBattleBaseSetting = gameData.gameConfig.autoBattleBaseSetting
			, AutoQuestBaseSetting = gameData.gameConfig.autoQuestBaseSetting
			, BlessScrollEnabled = gameData.gameConfig.blessScrollEnabled
			, ChattingDelayTime = gameData.gameConfig.chattingMinInterval
			, MarketRegistLimitLevel = gameData.gameConfig.marketRegistLimitLevel
			, MarketPurchaseLimitLevel = gameData.gameConfig.marketPurchaseLimitLevel
			, AutoBattleConditionEnabled = gameData.gameConfig.autoBattleConditionEnabled
			, SpecialPackagePopupHeroLevel = gameData.gameConfig.specialPackagePopupHeroLevel
			, SpecialPackagePopupVipLevel = gameData.gameConfig.specialPackagePopupVipLevel
			, AutoCounterAttackTraceDistance = gameData.gameConfig.autoCounterAttackTraceDistance
			, MarketMoneyType = gameData.gameConfig.marketMoneyType
			, HeroAdvanceActivationLevel = gameData.gameConfig.heroAdvanceActivationLevel
			, BuybackRequiredDia = gameData.gameConfig.buybackRequiredDia
			, BuybackListRowsPerPage = gameData.gameConfig.buybackListRowsPerPage
			, IsTradeAvailable = gameData.gameConfig.isTradeAvailable
			, ShuffleItemId = gameData.gameConfig.costumeCollectionShuffleItemId
			, ShuffleItemCount = gameData.gameConfig.costumeCollectionShuffleItemCount
			, AchieveTrophyFreeEnchantCount = gameData.gameConfig.achieveTrophyFreeEnchantCount
			, FameTrophyFreeEnchantCount = gameData.gameConfig.fameTrophyFreeEnchantCount
			, AchieveTrophyEnchantDia = gameData.gameConfig.achieveTrophyEnchantDia
			, FameTrophyEnchantDia = gameData.gameConfig.fameTrophyEnchantDia
			, NewServerEventActivationAvailableDay = gameData.gameConfig.newServerEventActivationAvailableDay
			, NewServerEventMinimumVipLevel = gameData.gameConfig.newServerEventMinimumVipLevel
			, TradeAvailableLevel = gameData.gameConfig.tradeAvailableLevel
			, RemoteMarketAvailableLevel = gameData.gameConfig.remoteMarketAvailableLevel
			, FameTrophyEnchantItemId = gameData.gameConfig.fameTrophyEnchantItemId
			, FameTrophyEnchantReplacementItemId = gameData.gameConfig.fameTrophyEnchantReplacementItemId
			, BuyBackListSettingDay = gameData.gameConfig.buybackListSettingDay
			, ReviewTargetLevel = gameData.gameConfig.reviewTargetLevel
			, StoreReviewAvailableSatisfaction = gameData.gameConfig.storeReviewAvailableSatisfaction
		};
		// Records Unity's seconds-since-launch counter immediately after ServerTime is set, so the
		// two readings describe the same moment. Time.realtimeSinceStartup ignores timeScale and
		// keeps advancing while the game is paused, so the difference from a later reading is real
		// elapsed time since this point.
		Config.instance.GameConfig.RealtimeSinceStartup = Time.realtimeSinceStartup;

		// Attributes are copied in payload order with no de-duplication, so two rows with the same
		// attrId both end up in AttrList.
		var attrs = new List<Attr>();
		for (int i=0; i<gameData.attrs.Length; i++) {
			attrs.Add(new Attr(
				gameData.attrs[i].attrId,
				gameData.attrs[i].name,
				gameData.attrs[i].nameKey,
				gameData.attrs[i].weightingFactor
			));
		}
		Config.instance.AttrList = attrs;

		// Item types carry a per-type daily use cap. They are stored exactly as sent, with no
		// check against the items loaded next.
		var itemTypes = new List<ItemType>();
		for (int i=0; i<gameData.itemTypes.Length; i++) {
			itemTypes.Add(new ItemType(
				gameData.itemTypes[i].itemType,
				gameData.itemTypes[i].name,
				gameData.itemTypes[i].nameKey,
				gameData.itemTypes[i].dailyUseMaxCount
			));
		}
		Config.instance.ItemTypeList = itemTypes;

		// Each Item is built inside its own try block. If one row's constructor throws
		// KeyNotFoundException, that row is left out and the loop continues, so ItemList simply
		// lacks that itemId. Any other exception type still escapes and ends the whole pass.
		var items = new List<Item>();
		for (int i=0; i<gameData.items.Length; i++) {
			try {
				items.Add(new Item(
					gameData.items[i].itemId,
					gameData.items[i].itemType,
					gameData.items[i].name,
					gameData.items[i].nameKey,
					gameData.items[i].description,
					gameData.items[i].descriptionKey,
					gameData.items[i].saleable,
					gameData.items[i].sellingPrice,
					gameData.items[i].cs_requiredHeroLevel,
					gameData.items[i].elemental,
					gameData.items[i].ru_grade,
					gameData.items[i].ru_attrId,
					gameData.items[i].ru_attrValue,
					gameData.items[i].multipleUsable,
					gameData.items[i].usable,
					gameData.items[i].value1,
					gameData.items[i].value2,
					gameData.items[i].value3,
					gameData.items[i].grade,
					gameData.items[i].maxQuantity,
					gameData.items[i].manualUseEnabled
				));
			} catch(KeyNotFoundException) {
				// Logs the skipped row's id and nameKey, read from the payload row itself. Those
				// fields are still intact even though the constructor failed, and they are enough
				// to locate the row in the source table.
				Debug.LogError("gameData.items[i].itemId : " + gameData.items[i].itemId);
				Debug.LogError("gameData.items[i].nameKey : " + gameData.items[i].nameKey);
			}
		}
		Config.instance.ItemList = items;

		// These three arrays map a tradition id to that tradition's stat point, gold cost and
		// magic powder cost. They are filled below and read by the hero-level loop. They are sized
		// by row count but indexed by id, so ids must run from 0 to Length-1. With rows 0, 1 and 2
		// the arrays have length 3 and every id fits. With rows 1, 2 and 3, id 3 throws
		// IndexOutOfRangeException.
		int[] traditionStateStatPoint = new int[gameData.traditions.Length];
		int[] traditionStateRequiredGold = new int[gameData.traditions.Length];
		int[] traditionStateRequiredMagicPowder = new int[gameData.traditions.Length];
		// TraditionList is replaced and filled in the same loop as the arrays. The tradition buff
		// block much further down finds its entries here by TraditionId, so that block depends on
		// this list already holding every tradition.
		Config.instance.TraditionList =  new List<Tradition>();
		for (int i=0; i<gameData.traditions.Length; i++) {
			int tradition = gameData.traditions[i].tradition;
			int statPoint = gameData.traditions[i].statPoint;
			int requiredGold = gameData.traditions[i].requiredGold;
			int requiredMagicPowder = gameData.traditions[i].requiredMagicPowder;
			// Each slot is chosen by the row's own tradition id rather than by i, so rows may
			// arrive in any order. If an id repeats, the later row overwrites the array slot, yet
			// both rows still get a Tradition object in the list.
			traditionStateStatPoint[tradition] = statPoint;
			traditionStateRequiredGold[tradition] = requiredGold;
			traditionStateRequiredMagicPowder[tradition] = requiredMagicPowder;
			Config.instance.TraditionList.Add(new Tradition(
				tradition,
				statPoint,
				requiredGold,
				requiredMagicPowder,
				gameData.traditions[i].trainingRewardExpInterval,
				gameData.traditions[i].trainingRewardExp,
				gameData.traditions[i].statPointResetUnOwnDia,
				gameData.traditions[i].marbleStatLimit,
				gameData.traditions[i].maxFP,
				gameData.traditions[i].trainingRewardStarEssenseInterval,
				gameData.traditions[i].trainingRewardStarEssense,
				gameData.traditions[i].trainingRewardRestoreHpInterval,
				gameData.traditions[i].trainingRewardRestoreHp,
				gameData.traditions[i].petEquipSlotCount,
				gameData.traditions[i].arenaRewardExp,
				gameData.traditions[i].arenaRewardAchievePoint,
				gameData.traditions[i].gouthanMineMineralExp,
				gameData.traditions[i].beadSocketCount
			));
		}

		// Hero levels must come after the tradition loop, because each level copies StatPoint,
		// RequiredGold and RequiredMagicPowder from the tradition arrays instead of from its own
		// row. For example, every level row with tradition 2 receives traditionStateStatPoint[2],
		// so all levels sharing tradition 2 show the same three values.
		var traditionStates = new List<CharacterLevel>();
		for (int i=0; i<gameData.heroLevels.Length; i++) {
			// The tradition value is used twice, as the stored Trandition field and as the index
			// into the three arrays. The arrays must therefore cover it, as the rule above the
			// arrays describes.
			int tradition = gameData.heroLevels[i].tradition;
			traditionStates.Add(new CharacterLevel {
				CharacterId = gameData.heroLevels[i].heroId,
				Trandition = tradition,
				Level = gameData.heroLevels[i].level,
				RequiredLevelUpExp = gameData.heroLevels[i].requiredLevelUpExp,
				MaxHp = gameData.heroLevels[i].maxHp,
				MaxMp = gameData.heroLevels[i].maxMp,
				HpRecovery = gameData.heroLevels[i].hpRecovery,
				MpRecovery = gameData.heroLevels[i].mpRecovery,
				PhysicalOffense = gameData.heroLevels[i].physicalOffense,
				MagicalOffense = gameData.heroLevels[i].magicalOffense,
				PhysicalDefense = gameData.heroLevels[i].physicalDefense,
				MagicalDefense = gameData.heroLevels[i].magicalDefense,
				Accuracy = gameData.heroLevels[i].accuracy,
				Dodge = gameData.heroLevels[i].dodge,
				Critical = gameData.heroLevels[i].critical,
				Block = gameData.heroLevels[i].block,
				AttackSpeed = (float)gameData.heroLevels[i].attackSpeed,
				MoveSpeed = (float)gameData.heroLevels[i].moveSpeed,
				StatPoint = traditionStateStatPoint[tradition],
				RequiredGold = traditionStateRequiredGold[tradition],
				RequiredMagicPowder = traditionStateRequiredMagicPowder[tradition],
				RecommendBattlePower = gameData.heroLevels[i].recommendBattlePower
			});
		}
		// Despite the local name, the list holds one CharacterLevel per payload row, keyed by hero
		// and level, in the order the payload sent them. It is not sorted.
		Config.instance.CharacterLevelList = traditionStates;

		// Heroes are stored before faces because faces attach to them. The face lookups search
		// this local list, which is the same object now held in DefaultCharacterList.
		var characterList = new List<DefaultCharacter>();
		for (int i=0; i<gameData.heros.Length; i++) {
			characterList.Add(new DefaultCharacter(
				gameData.heros[i].heroId,
				gameData.heros[i].name,
				gameData.heros[i].nameKey,
				gameData.heros[i].description,
				gameData.heros[i].descriptionKey,
				(float)gameData.heros[i].attackRange,
				(float)gameData.heros[i].hitRange,
				gameData.heros[i].statStrength,
				gameData.heros[i].statAgility,
				gameData.heros[i].statStamina,
				gameData.heros[i].statIntelligence,
				gameData.heros[i].parentHeroId,
				(float)gameData.heros[i].viewScale
			));
		}
		Config.instance.DefaultCharacterList = characterList;

		// Each face is appended to the FaceList of the hero whose CharacterId equals the face
		// row's heroId. Find returns null when no hero matches, and the Add then throws
		// NullReferenceException. Every face row must therefore name a hero present in
		// gameData.heros.
		for(int i = 0; i < gameData.faces.Length; i++){
			DefaultCharacter character = characterList.Find(a => a.CharacterId == gameData.faces[i].heroId);
			character.FaceList.Add(new Face{
				FaceId = gameData.faces[i].faceId,
				Name = gameData.faces[i].name,
				NameKey = gameData.faces[i].nameKey
			});
		}
		
		// Gear types are copied as sent. Their two enchant flags are per type; GearTierList and
		// GradeList below carry enchant flags of their own.
		var gearTypes = new List<GearType>();
		for (int i=0; i<gameData.gearTypes.Length; i++){
			gearTypes.Add(new GearType(
				gameData.gearTypes[i].gearType,
				gameData.gearTypes[i].category,
				gameData.gearTypes[i].name,
				gameData.gearTypes[i].nameKey,
				gameData.gearTypes[i].attrEnchantMaterialItemId,
				gameData.gearTypes[i].attrEnchantEnabled,
				gameData.gearTypes[i].runeEnchantEnabled
			));
		}
		Config.instance.GearTypeList = gearTypes;

		// Base attribute ranges per gear and attribute type, kept as a flat list rather than
		// attached to Gear objects. The (int) cast on ultimateNormalEnchantMaxValue drops any
		// fractional part of the payload value.
		var gearAttributes  = new List<GearAttr>();
		for(int i = 0; i < gameData.gearAttrs.Length; i++){
			gearAttributes.Add(new GearAttr{
				GearId = gameData.gearAttrs[i].gearId,
				Type = gameData.gearAttrs[i].type,
				AttrId = gameData.gearAttrs[i].attrId,
				MinValue = gameData.gearAttrs[i].minValue,
				MaxValue = gameData.gearAttrs[i].maxValue,
				UltimateNormalEnchantMaxValue = (int)gameData.gearAttrs[i].ultimateNormalEnchantMaxValue
			});
		}
		Config.instance.GearAttrList = gearAttributes;

		// Option attribute ranges are keyed by gear id and grade instead of gear id and type. They
		// are also stored flat, and the same (int) narrowing applies to the ultimate value.
		var gearOptionAttrs = new List<GearOptionAttr>();
		for(int i = 0; i < gameData.gearOptionAttrs.Length; i++){
			gearOptionAttrs.Add(new GearOptionAttr{
				GearId = gameData.gearOptionAttrs[i].gearId,
				Grade = gameData.gearOptionAttrs[i].grade,
				AttrId = gameData.gearOptionAttrs[i].attrId,
				MinValue = gameData.gearOptionAttrs[i].minValue,
				MaxValue = gameData.gearOptionAttrs[i].maxValue,
				UltimateNormalEnchantMaxValue = (int)gameData.gearOptionAttrs[i].ultimateNormalEnchantMaxValue
			});
		}
		Config.instance.GearOptionAttrList = gearOptionAttrs;

		// Unlike the blocks above, which fill a local list and assign it at the end, this block
		// creates the Config list first and adds to it in place. Once the loop finishes the result
		// is the same.
		Config.instance.GearTierList = new List<GearTier>();
		for(int i = 0; i < gameData.gearTiers.Length; i++){
			Config.instance.GearTierList.Add(new GearTier(
				gameData.gearTiers[i].tier,
				gameData.gearTiers[i].maxElementalLevel,
				gameData.gearTiers[i].attrEnchantEnabled
			));
		}

		// Gears must be stored before the grade-disassemble, gear-grade, skill-degree and
		// attribute-enchant blocks further down. All four of those find their Gear by GearId in
		// this list.
		var gears  = new List<Gear>();
		for(int i = 0; i < gameData.gears.Length; i++){
			gears.Add(new Gear(
				gameData.gears[i].gearId,
				gameData.gears[i].name,
				gameData.gears[i].nameKey,
				gameData.gears[i].description,
				gameData.gears[i].descriptionKey,
				gameData.gears[i].gearType,
				gameData.gears[i].heroId,
				gameData.gears[i].tier,
				gameData.gears[i].requiredHeroLevel,
				gameData.gears[i].twoHand,
				gameData.gears[i].attackMotionCount,
				(float)gameData.gears[i].attackRange,
				gameData.gears[i].minSocketCount,
				gameData.gears[i].maxSocketCount,
				gameData.gears[i].nextTierGearId,
				gameData.gears[i].requiredStrength,
				gameData.gears[i].requiredAgility,
				gameData.gears[i].requiredIntelligence,
				gameData.gears[i].requiredStamina,
				gameData.gears[i].isUltimateGear,
				gameData.gears[i].ultimateComposeResultGearId1,
				gameData.gears[i].ultimateComposeResultGearId2
			));
		}
		Config.instance.GearList = gears;

		// Grades are copied in payload order and are not sorted, so index position does not follow
		// the grade value unless the payload is already ordered.
		var gearGrades = new List<Grade>();
		for(int i = 0; i < gameData.grades.Length; i++){
			gearGrades.Add(new Grade(
				gameData.grades[i].grade,
				gameData.grades[i].name,
				gameData.grades[i].nameKey,
				gameData.grades[i].maxGearAttrEnchantLevel,
				gameData.grades[i].runeEnchantEnabled
			));
		}
		Config.instance.GradeList = gearGrades;

		// Each elemental has an id, a display name and a localization key. These rows have no
		// children.
		var elementals = new List<Elemental>();
		for(int i = 0; i < gameData.elementals.Length; i++){
			elementals.Add(new Elemental(
				gameData.elementals[i].elemental,
				gameData.elementals[i].name,
				gameData.elementals[i].nameKey
			));
		}
		Config.instance.ElementalList = elementals;

		// Fames are created first with empty buff lists, so that the following loop can attach
		// buffs by FameId.
		var fameList = new List<Fame>();
		for(int i = 0; i < gameData.fames.Length; i++){
			fameList.Add(new Fame(
				gameData.fames[i].fameId,
				gameData.fames[i].point,
				gameData.fames[i].title,
				gameData.fames[i].titleKey
			));
		}
		Config.instance.FameList = fameList;

		// Each buff goes to the fame with a matching FameId. The id is copied to a local so that
		// the lambda and the FameBuff constructor read the same value. An unknown fameId makes
		// Find return null, and the Add then throws.
		for(int i = 0; i < gameData.fameBuffs.Length; i++){
			int nFameId = gameData.fameBuffs[i].fameId;
			Fame fame = Config.instance.FameList.Find(a => a.FameId == nFameId);
			fame.FameBuffList.Add(new FameBuff(
				nFameId,
				gameData.fameBuffs[i].attrId,
				(float)gameData.fameBuffs[i].value
			));
		}

		// Achievements are keyed by the pair of hero id and achieve id, so the same achieveId can
		// appear once for each hero.
		var achieveList = new List<Achieve>();
		for(int i = 0; i < gameData.heroAchieves.Length; i++){
			achieveList.Add(new Achieve(
				gameData.heroAchieves[i].heroId,
				gameData.heroAchieves[i].achieveId,
				gameData.heroAchieves[i].title,
				gameData.heroAchieves[i].titleKey,
				gameData.heroAchieves[i].point
			));
		}
		Config.instance.AchieveList = achieveList;

		// A buff must match both parts of the key. A buff for achieve 5 of hero 1 never attaches
		// to achieve 5 of hero 2, and if no pair matches, the Add throws.
		for(int i = 0; i < gameData.heroAchieveBuffs.Length; i++){
			int nHeroId = gameData.heroAchieveBuffs[i].heroId;
			int nAcheveId = gameData.heroAchieveBuffs[i].achieveId;
			Achieve achieve = Config.instance.AchieveList.Find(a => a.AchieveId == nAcheveId && a.CharacterId == nHeroId);
			achieve.AchieveBuffList.Add(new AchieveBuff(
				nHeroId,
				nAcheveId,
				gameData.heroAchieveBuffs[i].attrId,
				(float)gameData.heroAchieveBuffs[i].value
			));
		}

		// Disassembly results give an acquire rate and a min to max amount per grade and tier. A
		// grade and tier pair may have several rows, one per acquirable item.
		var gearDisassembleResults = new List<GearDisassembleResult>();
		for(int i = 0; i < gameData.gearDisassembleResults.Length; i++){
			gearDisassembleResults.Add(new GearDisassembleResult{
				GradeId = gameData.gearDisassembleResults[i].grade,
				Tier = gameData.gearDisassembleResults[i].tier,
				AcquireItemId = gameData.gearDisassembleResults[i].acquireItemId,
				AcquireRate = gameData.gearDisassembleResults[i].acquireRate,
				MinAmount = gameData.gearDisassembleResults[i].minAmount,
				MaxAmount = gameData.gearDisassembleResults[i].maxAmount
			});
		}
		Config.instance.GearDisassembleResultList = gearDisassembleResults;

		// Three crafting tables share one RecipeList and differ only by the leading constant: rune
		// rows get 2, jewel rows get 3 and shine orichalcum rows get 4. Each row's piece id and
		// count become the single material of its recipe.
		var recipes = new List<Recipe>();
		for (int i=0; i<gameData.runeRecipes.Length; i++) {
			recipes.Add(new Recipe(
				2,
				gameData.runeRecipes[i].itemId,
				gameData.runeRecipes[i].requiredGold,
				gameData.runeRecipes[i].runePieceId,
				gameData.runeRecipes[i].count
			));
		}
		// Jewel recipes use the same constructor as rune recipes, with jewelPieceId in the
		// material position.
		for (int i=0; i<gameData.jewelRecipes.Length; i++) {
			recipes.Add(new Recipe(
				3,
				gameData.jewelRecipes[i].itemId,
				gameData.jewelRecipes[i].requiredGold,
				gameData.jewelRecipes[i].jewelPieceId,
				gameData.jewelRecipes[i].count
			));
		}
		// ShineOrichalcumRecipe is added to the same List<Recipe>, so it derives from Recipe. It
		// carries a second material pair (moonstone) that the other two kinds lack.
		for (int i=0; i<gameData.shineOrichalcumRecipes.Length; i++) {
			recipes.Add(new ShineOrichalcumRecipe(
				4,
				gameData.shineOrichalcumRecipes[i].itemId,
				gameData.shineOrichalcumRecipes[i].requiredGold,
				gameData.shineOrichalcumRecipes[i].orichalcumId,
				gameData.shineOrichalcumRecipes[i].orichalcumCount,
				gameData.shineOrichalcumRecipes[i].moonstoneId,
				gameData.shineOrichalcumRecipes[i].moonstoneCount
			));
		}
		Config.instance.RecipeList = recipes;

		// Builds one HeroSkill per row. An optional AbnormalState is decoded from the as_-prefixed
		// columns of the same row.
		var skills = new List<HeroSkill>();
		for (int i=0; i<gameData.heroSkills.Length; i++) {
			// Stays null unless the row names an abnormal state. In that case HeroSkill receives
			// null in the abnormalState position.
			AbnormalState abnormalState = null;
			int abnormalStateId = gameData.heroSkills[i].abnormalStateId;
			// Only ids above zero count as present, so both 0 and negative values mean the skill
			// has no abnormal state.
			if (abnormalStateId > 0) {
				// as_value1 reaches AbnormalState through an (int) cast, while HeroSkill below
				// receives it as float. A fractional value is therefore truncated here but kept in
				// the skill.
				abnormalState = new AbnormalState(
					abnormalStateId,
					gameData.heroSkills[i].as_type,
					gameData.heroSkills[i].as_isCasterOverlap,
					gameData.heroSkills[i].as_isOtherOverlap,
					gameData.heroSkills[i].as_buffType,
					(float)gameData.heroSkills[i].as_factor,
					(float)gameData.heroSkills[i].as_factorPerLevel,
					(float)gameData.heroSkills[i].as_duration,
					gameData.heroSkills[i].as_hitCount,
					gameData.heroSkills[i].as_effect,
					gameData.heroSkills[i].as_effectHeight,
					gameData.heroSkills[i].as_sound,
					gameData.heroSkills[i].as_resetEnabled,
					(int)gameData.heroSkills[i].as_value1
				);
			}
			
			// Most distances, times and factors are narrowed to float. The possibly-null
			// abnormalState is passed near the end, after the damaged flag.
			skills.Add(new HeroSkill(
				gameData.heroSkills[i].heroSkillId,
				gameData.heroSkills[i].heroId,
				gameData.heroSkills[i].name,
				gameData.heroSkills[i].nameKey,
				gameData.heroSkills[i].description,
				gameData.heroSkills[i].descriptionKey,
				gameData.heroSkills[i].requiredHeroLevel,
				(float)gameData.heroSkills[i].range,
				(float)gameData.heroSkills[i].castRange,
				gameData.heroSkills[i].mp,
				gameData.heroSkills[i].mpPerLevel,
				(float)gameData.heroSkills[i].coolTime,
				gameData.heroSkills[i].skillType,
				gameData.heroSkills[i].anchorType,
				gameData.heroSkills[i].areaType,
				gameData.heroSkills[i].hitTarget,
				(float)gameData.heroSkills[i].radius,
				gameData.heroSkills[i].angle,
				(float)gameData.heroSkills[i].width,
				(float)gameData.heroSkills[i].height,
				(float)gameData.heroSkills[i].factor,
				(float)gameData.heroSkills[i].factorPerLevel,
				(float)gameData.heroSkills[i].duration,
				gameData.heroSkills[i].hitCount,
				(float)gameData.heroSkills[i].hitDelay,
				gameData.heroSkills[i].projectileEffect,
				(float)gameData.heroSkills[i].projectileRange,
				(float)gameData.heroSkills[i].projectileSpeed,
				gameData.heroSkills[i].castEffect,
				gameData.heroSkills[i].skillEffect,
				gameData.heroSkills[i].hitEffect,
				gameData.heroSkills[i].hitEffectHeight,
				gameData.heroSkills[i].castSound,
				gameData.heroSkills[i].hitSound,
				gameData.heroSkills[i].damaged,
				abnormalState,
				(float)gameData.heroSkills[i].areaDistance,
				(float)gameData.heroSkills[i].as_value1,
				gameData.heroSkills[i].requiredAllSkillLevel,
				gameData.heroSkills[i].isUltimateSkill,
				gameData.heroSkills[i].usable
			));
		}
		Config.instance.HeroSkillList = skills;

		// Continents are the parents of regions, portals, NPCs, monster positions, monster-book
		// buffs, boss rewards, boss spawn schedules, story dungeons and essence exchange rounds.
		// Every one of those blocks must stay below this assignment.
		var continents = new List<Continent>();
		for (int i=0; i<gameData.continents.Length; i++) {
			continents.Add(new Continent(
				gameData.continents[i].continentId, 
				gameData.continents[i].continentType, 
				gameData.continents[i].name, 
				gameData.continents[i].nameKey, 
				(float)gameData.continents[i].startXPosition, 
				(float)gameData.continents[i].startYPosition,
				(float)gameData.continents[i].startZPosition,
				gameData.continents[i].enterRequiredMainChapterId, 
				gameData.continents[i].locationId,
				gameData.continents[i].minLevel,
				gameData.continents[i].maxLevel,
				gameData.continents[i].bossMonsterId,
				(float)gameData.continents[i].spawnXPosition,
				(float)gameData.continents[i].spawnYPosition,
				(float)gameData.continents[i].spawnZPosition,
				(float)gameData.continents[i].bossMoveRadius,
				gameData.continents[i].recommendPower,
				gameData.continents[i].bossTargetingInterval, 
				gameData.continents[i].pkEnabled, 
				gameData.continents[i].essenceExchangeResetUnOwnDia, 
				gameData.continents[i].townRevivalContinentType
			));
		}
		Config.instance.ContinentList = continents;

		// Regions attach to their continent by ContinentId. The id is also passed into
		// ContinentRegion, so the child records its parent.
		for (int i=0; i<gameData.regions.Length; i++) {
			int nContinentId = gameData.regions[i].continentId;
			Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
			continent.RegionList.Add(new ContinentRegion(
				gameData.regions[i].regionId,
				nContinentId,
				gameData.regions[i].name,
				gameData.regions[i].nameKey,
				(float)gameData.regions[i].startXPosition,
				(float)gameData.regions[i].startYPosition,
				(float)gameData.regions[i].startZPosition
			));
		}

		// Portals attach to their continent the same way. linkedPortalId is stored as given and is
		// not checked against the other portal rows.
		for (int i=0; i<gameData.portals.Length; i++) {
			int nContinentId = gameData.portals[i].continentId;
			Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
			continent.PortalList.Add(new Portal(
				gameData.portals[i].portalId,
				gameData.portals[i].name,
				gameData.portals[i].nameKey,
				gameData.portals[i].continentId,
				(float)gameData.portals[i].startXPosition,
				(float)gameData.portals[i].startYPosition,
				(float)gameData.portals[i].startZPosition,
				gameData.portals[i].linkedPortalId
			));
		}

		// NPCs attach by continent id. Each keeps its placement as a position plus a rotation
		// around Y, all narrowed to float.
		for (int i=0; i<gameData.npcs.Length; i++) {
			int nContinentId = gameData.npcs[i].continentId;
			Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
			continent.NpcList.Add(new Npc(
				gameData.npcs[i].npcId,
				gameData.npcs[i].name,
				gameData.npcs[i].nameKey,
				gameData.npcs[i].description,
				gameData.npcs[i].descriptionKey,
				nContinentId,
				(float)gameData.npcs[i].xPosition,
				(float)gameData.npcs[i].yPosition,
				(float)gameData.npcs[i].zPosition,
				(float)gameData.npcs[i].yRotation
			));
		}

		// Chapters must be stored before the chapter buff loop, which finds them by ChapterId.
		var chapters = new List<Chapter>();
		for (int i=0; i<gameData.mainChapters.Length; i++) {
			chapters.Add(new Chapter(
				gameData.mainChapters[i].chapterId, 
				gameData.mainChapters[i].name, 
				gameData.mainChapters[i].nameKey, 
				gameData.mainChapters[i].description, 
				gameData.mainChapters[i].descriptionKey, 
				gameData.mainChapters[i].mainQuestCount, 
				gameData.mainChapters[i].buffName, 
				gameData.mainChapters[i].buffNameKey
			));
		}
		Config.instance.ChapterList = chapters;

		// Every buff row must name a chapter from gameData.mainChapters, because the Find result
		// is used without a null check.
		for (int i=0; i<gameData.mainChapterBuffs.Length; i++) {
			int nChapterId = gameData.mainChapterBuffs[i].chapterId;
			Chapter chapter = Config.instance.ChapterList.Find(a => a.ChapterId == nChapterId);
			chapter.ChapterBuffList.Add(new ChapterBuff(
				nChapterId,
				gameData.mainChapterBuffs[i].attrId,
				(float)gameData.mainChapterBuffs[i].value
			));
		}

		// Monsters are stored before the monster skill block, which matches on each monster's
		// MonsterSkillId rather than on the monster id.
		var monsterList = new List<Monster>();
		for (int i=0; i<gameData.monsters.Length; i++) {
			monsterList.Add(new Monster(
				gameData.monsters[i].monsterId, 
				gameData.monsters[i].level, 
				(float)gameData.monsters[i].scale, 
				gameData.monsters[i].monsterCharacterId, 
				gameData.monsters[i].name, 
				gameData.monsters[i].nameKey, 
				gameData.monsters[i].maxHp, 
				gameData.monsters[i].hpRecovery, 
				gameData.monsters[i].physicalOffense, 
				gameData.monsters[i].magicalOffense, 
				gameData.monsters[i].physicalDefense, 
				gameData.monsters[i].magicalDefense, 
				gameData.monsters[i].accuracy, 
				gameData.monsters[i].dodge, 
				gameData.monsters[i].critical, 
				gameData.monsters[i].block, 
				(float)gameData.monsters[i].attackSpeed, 
				(float)gameData.monsters[i].moveSpeed, 
				(float)gameData.monsters[i].attackRange,
				(float)gameData.monsters[i].hitRange, 
				gameData.monsters[i].hpPerHit, 
				gameData.monsters[i].addDamage, 
				gameData.monsters[i].damageReduction, 
				gameData.monsters[i].damageReflex, 
				gameData.monsters[i].elemental,
				gameData.monsters[i].elementalLevel,
				(float)gameData.monsters[i].visibilityDistance,
				gameData.monsters[i].monsterSkillId,
				gameData.monsters[i].knockBackImmune,
				(float)gameData.monsters[i].activityRange
			));
		}
		Config.instance.MonsterList = monsterList;

		// The enchant recipes are collected first and sorted next, so that list position follows
		// the enchant level.
		var gearEnchantRecipes = new List<GearEnchantRecipe>();
		for (int i=0; i<gameData.gearEnchantRecipes.Length; i++) {
			gearEnchantRecipes.Add(new GearEnchantRecipe(
				gameData.gearEnchantRecipes[i].enchantLevel,
				gameData.gearEnchantRecipes[i].gold,
				gameData.gearEnchantRecipes[i].orichalcumId,
				gameData.gearEnchantRecipes[i].orichalcumCount,
				gameData.gearEnchantRecipes[i].successRate,
				gameData.gearEnchantRecipes[i].material1ItemId,
				gameData.gearEnchantRecipes[i].material1ItemCount,
				gameData.gearEnchantRecipes[i].material2ItemId,
				gameData.gearEnchantRecipes[i].material2ItemCount,
				gameData.gearEnchantRecipes[i].protectionScrollCount
			));
		}
		// Sorts ascending by EnchantLevel, so levels 3, 1, 2 become 1, 2, 3. List.Sort is not
		// stable, so two rows with the same level may change their relative order.
		gearEnchantRecipes.Sort(delegate(GearEnchantRecipe a, GearEnchantRecipe b) {
			if (a.EnchantLevel > b.EnchantLevel) return 1;
			else if (a.EnchantLevel < b.EnchantLevel) return -1;
			else return 0;
		});
		Config.instance.GearEnchantRecipeList = gearEnchantRecipes;

		// Inherit costs per enchant level: flat gold, a gold rate and a dia price. They are stored
		// in payload order without sorting.
		var gearEnchantLevelInheritRecipes = new List<GearEnchantLevelInheritRecipe>();
		for (int i=0; i<gameData.gearEnchantLevelInheritRecipes.Length; i++) {
			gearEnchantLevelInheritRecipes.Add(new GearEnchantLevelInheritRecipe(
				gameData.gearEnchantLevelInheritRecipes[i].enchantLevel,
				gameData.gearEnchantLevelInheritRecipes[i].gold,
				gameData.gearEnchantLevelInheritRecipes[i].goldRate,
				gameData.gearEnchantLevelInheritRecipes[i].unOwnDia
			));
		}
		Config.instance.GearEnchantLevelInheritRecipeList = gearEnchantLevelInheritRecipes;

		// Elemental enchant recipes per elemental level, with gold, card count and success rate,
		// in payload order.
		var gearElementalEnchantRecipes = new List<GearElementalEnchantRecipe>();
		for (int i=0; i<gameData.gearElementalEnchantRecipes.Length; i++) {
			gearElementalEnchantRecipes.Add(new GearElementalEnchantRecipe(
				gameData.gearElementalEnchantRecipes[i].elementalLevel,
				gameData.gearElementalEnchantRecipes[i].gold,
				gameData.gearElementalEnchantRecipes[i].cardCount,
				gameData.gearElementalEnchantRecipes[i].successRate
			));
		}
		Config.instance.GearElementalEnchantRecipeList = gearElementalEnchantRecipes;

		// Elemental change costs hold only a dia price per elemental level.
		var gearElementalChangeRecipes = new List<GearElementalChangeRecipe>();
		for (int i=0; i<gameData.gearElementalChangeRecipes.Length; i++) {
			gearElementalChangeRecipes.Add(new GearElementalChangeRecipe(
				gameData.gearElementalChangeRecipes[i].elementalLevel,
				gameData.gearElementalChangeRecipes[i].dia
			));
		}
		Config.instance.GearElementalChangeRecipeList = gearElementalChangeRecipes;

		// Elemental level inherit costs hold only a gold price per level.
		var gearElementalLevelInheritRecipes = new List<GearElementalLevelInheritRecipe>();
		for (int i=0; i<gameData.gearElementalLevelInheritRecipes.Length; i++) {
			gearElementalLevelInheritRecipes.Add(new GearElementalLevelInheritRecipe(
				gameData.gearElementalLevelInheritRecipes[i].elementalLevel,
				gameData.gearElementalLevelInheritRecipes[i].gold
			));
		}
		Config.instance.GearElementalLevelInheritRecipeList = gearElementalLevelInheritRecipes;

		// Compose recipes map a tier to the magic powder it costs.
		var gearComposeRecipes = new List<GearComposeRecipe>();
		for (int i=0; i<gameData.gearComposeRecipes.Length; i++) {
			gearComposeRecipes.Add(new GearComposeRecipe(
				gameData.gearComposeRecipes[i].tier,
				gameData.gearComposeRecipes[i].magicPowder
			));
		}
		Config.instance.GearComposeRecipeList = gearComposeRecipes;

		// Transcend recipes are keyed by grade. Each costs gold plus shine orichalcum and a jewel,
		// with a success rate.
		var gearTranscendRecipes = new List<GearTranscendRecipe>();
		for(int i = 0; i < gameData.gearTranscendRecipes.Length; i++){
			gearTranscendRecipes.Add(new GearTranscendRecipe(
				gameData.gearTranscendRecipes[i].grade,
				gameData.gearTranscendRecipes[i].gold,
				gameData.gearTranscendRecipes[i].shineOrichalcumId,
				gameData.gearTranscendRecipes[i].shineOrichalcumCount,
				gameData.gearTranscendRecipes[i].jewelId,
				gameData.gearTranscendRecipes[i].jewelCount,
				gameData.gearTranscendRecipes[i].successRate
			));
		}
		Config.instance.GearTranscendRecipeList = gearTranscendRecipes;

		// This recipe is a single object, not a list. Its fields are read without a null check, so
		// the payload must always include ultimateNormalEnchantRecipe.
		Config.instance.GearUltimateNormalEnchantRecipe = new GearUltimateNormalEnchantRecipe(
			gameData.ultimateNormalEnchantRecipe.requiredGold,
			gameData.ultimateNormalEnchantRecipe.material1ItemId,
			gameData.ultimateNormalEnchantRecipe.material1ItemCount,
			gameData.ultimateNormalEnchantRecipe.material2ItemId,
			gameData.ultimateNormalEnchantRecipe.material2ItemCount,
			gameData.ultimateNormalEnchantRecipe.subMaterialItemType
		);

		// Ultimate normal enchant results are keyed by material gear id, attribute id and type,
		// and stored flat.
		Config.instance.GearUltimateNormalEnchantResultList = new List<GearUltimateNormalEnchantResult>();
		for(int i = 0; i < gameData.ultimateNormalEnchantResults.Length; i++){
			Config.instance.GearUltimateNormalEnchantResultList.Add(new GearUltimateNormalEnchantResult(
				gameData.ultimateNormalEnchantResults[i].materialGearId,
				gameData.ultimateNormalEnchantResults[i].attrId,
				gameData.ultimateNormalEnchantResults[i].type,
				gameData.ultimateNormalEnchantResults[i].value
			));
		}

		// Each protection recipe pairs a fail rate with a protection item id and count.
		Config.instance.UltimateGearComposeProtectionRecipeList  = new List<UltimateGearComposeProtectionRecipe>();
		for(int i = 0; i < gameData.ultimateGearComposeProtectionRecipe.Length; i++){
			Config.instance.UltimateGearComposeProtectionRecipeList.Add(new UltimateGearComposeProtectionRecipe(
				gameData.ultimateGearComposeProtectionRecipe[i].failRate,
				gameData.ultimateGearComposeProtectionRecipe[i].protectionItemId,
				gameData.ultimateGearComposeProtectionRecipe[i].protectionItemCount
			));
		}

		// Monster spawn markers attach to continents, not to Monster objects. Each references a
		// monster character id and carries its own name, level and type.
		for (int i=0; i<gameData.continentMonsterPositions.Length; i++) {
			int nContinentId = gameData.continentMonsterPositions[i].continentId;
			Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
			continent.ContinentMonsterList.Add(new ContinentMonster(
				nContinentId,
				gameData.continentMonsterPositions[i].monsterCharacterId,
				(float)gameData.continentMonsterPositions[i].xPosition,
				(float)gameData.continentMonsterPositions[i].yPosition,
				(float)gameData.continentMonsterPositions[i].zPosition,
				gameData.continentMonsterPositions[i].name,
				gameData.continentMonsterPositions[i].nameKey,
				gameData.continentMonsterPositions[i].level,
				gameData.continentMonsterPositions[i].type
			));
		}

		// Inventory extension costs per slot number. Payload order is kept and slot numbers are
		// not checked for gaps.
		var inventorySlotExtendRecipes =  new List<InventorySlotExtendRecipe>();
		for(int i = 0; i < gameData.inventorySlotExtendRecipes.Length; i++){
			inventorySlotExtendRecipes.Add(new InventorySlotExtendRecipe(
				gameData.inventorySlotExtendRecipes[i].slotNo,
				gameData.inventorySlotExtendRecipes[i].unOwnDia,
				gameData.inventorySlotExtendRecipes[i].requiredTime
			));
		}
		Config.instance.InventorySlotExtendRecipeList = inventorySlotExtendRecipes;

		// The warehouse table has the same layout. The local list lives only until the Config
		// assignment below.
		var warehosueSlotExtendRecipes =  new List<WarehouseSlotExtendRecipe>();
		for(int i = 0; i < gameData.warehouseSlotExtendRecipes.Length; i++){
			warehosueSlotExtendRecipes.Add(new WarehouseSlotExtendRecipe(
				gameData.warehouseSlotExtendRecipes[i].slotNo,
				gameData.warehouseSlotExtendRecipes[i].unOwnDia,
				gameData.warehouseSlotExtendRecipes[i].requiredTime
			));
		}
		Config.instance.WarehouseSlotExtendRecipeList = warehosueSlotExtendRecipes;

		// Stat bonus per gear, enchant level and attribute, stored flat rather than on Gear
		// objects.
		var gearEnchantLevelAttrs = new List<GearEnchantLevelAttr>();
		for(int i = 0; i < gameData.gearEnchantLevelAttrs.Length; i++){
			gearEnchantLevelAttrs.Add(new GearEnchantLevelAttr(
				gameData.gearEnchantLevelAttrs[i].gearId,
				gameData.gearEnchantLevelAttrs[i].enchantLevel,
				gameData.gearEnchantLevelAttrs[i].attrId,
				(float)gameData.gearEnchantLevelAttrs[i].value
			));
		}
		Config.instance.GearEnchantLevelAttrList = gearEnchantLevelAttrs;

		// Maps each elemental level to a single value.
		var gearElementalLevels = new List<GearElementalLevel>();
		for(int i = 0; i < gameData.gearElementalLevels.Length; i++){
			gearElementalLevels.Add(new GearElementalLevel(
				gameData.gearElementalLevels[i].elementalLevel,
				gameData.gearElementalLevels[i].value
			));
		}
		Config.instance.GearElementalLevelList = gearElementalLevels;

		// Achieve masters have only an id, a name and a localization key.
		var achieveMasters = new List<AchieveMaster>();
		for(int i = 0; i < gameData.achieveMasters.Length; i++){
			achieveMasters.Add(new AchieveMaster(
				gameData.achieveMasters[i].achieveMasterId,
				gameData.achieveMasters[i].name,
				gameData.achieveMasters[i].nameKey
			));
		}
		Config.instance.AchieveMasterList = achieveMasters;

		// Monster-book buffs attach to continents by id, so this block needs the continent list
		// built above.
		for (int i=0; i<gameData.monsterBookContinentBuffs.Length; i++) {
			int nContinentId = gameData.monsterBookContinentBuffs[i].continentId;
			Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
			continent.MonsterBookContinentBuffList.Add(new MonsterBookContinentBuff(
				nContinentId,
				gameData.monsterBookContinentBuffs[i].attrId,
				(float)gameData.monsterBookContinentBuffs[i].value
			));
		}

		// Tradition buffs find their parent by TraditionId in the list built at the top of the
		// method. The row's heroId is kept on the buff, so one tradition can hold different buffs
		// for different heroes.
		for (int i=0; i<gameData.traditionBuffs.Length; i++) {
			int nTradition = gameData.traditionBuffs[i].tradition;
			Tradition tradition = Config.instance.TraditionList.Find(a => a.TraditionId == nTradition);
			tradition.TraditionBuffList.Add(new TraditionBuff(
				gameData.traditionBuffs[i].heroId,
				nTradition,
				gameData.traditionBuffs[i].attrId,
				(float)gameData.traditionBuffs[i].value
			));
		}

		// Monster skills are matched with FindAll, so one skill row is copied onto every monster
		// whose MonsterSkillId equals it.
		for (int i=0; i<gameData.monsterSkills.Length; i++) {
			int nMonsterSkillId = gameData.monsterSkills[i].monsterSkillId;
			// An empty result is allowed here. A skill that no monster references is not stored
			// anywhere.
			List<Monster> foundMonster = Config.instance.MonsterList.FindAll(a => a.MonsterSkillId == nMonsterSkillId);

			// A new MonsterSkill is built for each match. Two monsters sharing skill 7 therefore
			// hold two separate objects with equal values.
			for(int j = 0; j < foundMonster.Count ; j++){
				foundMonster[j].MonsterSkillList.Add(new MonsterSkill(
					nMonsterSkillId,
					gameData.monsterSkills[i].description,
					(float)gameData.monsterSkills[i].range,
					(float)gameData.monsterSkills[i].castRange,
					(float)gameData.monsterSkills[i].coolTime,
					gameData.monsterSkills[i].skillType,
					gameData.monsterSkills[i].anchorType,
					gameData.monsterSkills[i].areaType,
					gameData.monsterSkills[i].hitTarget,
					(float)gameData.monsterSkills[i].radius,
					gameData.monsterSkills[i].angle,
					(float)gameData.monsterSkills[i].width,
					(float)gameData.monsterSkills[i].height,
					(float)gameData.monsterSkills[i].factor,
					(float)gameData.monsterSkills[i].duration,
					gameData.monsterSkills[i].hitCount,
					(float)gameData.monsterSkills[i].hitDelay,
					gameData.monsterSkills[i].projectileEffect,
					(float)gameData.monsterSkills[i].projectileRange,
					(float)gameData.monsterSkills[i].projectileSpeed,
					gameData.monsterSkills[i].castEffect,
					gameData.monsterSkills[i].skillEffect,
					gameData.monsterSkills[i].hitEffect,
					gameData.monsterSkills[i].hitEffectHeight,
					gameData.monsterSkills[i].castSound,
					gameData.monsterSkills[i].hitSound,
					(float)gameData.monsterSkills[i].areaDistance
				));
			}
		}

		// VIP levels are created before the buff and reward loops that attach to them by VipLevel.
		Config.instance.VIPLevelList = new List<VIPLevel>();
		for (int i=0; i<gameData.vipLevels.Length; i++) {
			// One argument near the end is the literal true rather than a payload field, so every
			// VIP level gets that value whatever the row holds.
			Config.instance.VIPLevelList.Add(new VIPLevel(
				gameData.vipLevels[i].vipLevel,
				gameData.vipLevels[i].requiredTotalVipPoint,
				gameData.vipLevels[i].rewardMagicPowder,
				gameData.vipLevels[i].teleportEnabled,
				gameData.vipLevels[i].remoteWarehouseEnabled,
				gameData.vipLevels[i].dailyQuestCompleteEnabled,
				gameData.vipLevels[i].fieldOfHonorWaitingTimeRemoved,
				gameData.vipLevels[i].additionalEnchantSuccessRate,
				gameData.vipLevels[i].resurrectionCount,
				gameData.vipLevels[i].additionalUseGoldCount,
				gameData.vipLevels[i].additionalActivePoint,
				gameData.vipLevels[i].fieldOfHonorBuyLimitCount,
				gameData.vipLevels[i].training2xExpEnabled,
				gameData.vipLevels[i].training4xExpEnabled,
				gameData.vipLevels[i].additionalTombEnterCount,
				gameData.vipLevels[i].additionalTradeShipEnterCount,
				gameData.vipLevels[i].additionalExchangeGoldCount,
				gameData.vipLevels[i].additionalExchangeOwnGoldCount,
				gameData.vipLevels[i].additionalExchangeDiaCount,
				gameData.vipLevels[i].additionalExchangeOwnDiaCount,
				gameData.vipLevels[i].vipBossDungeonEnabled,
				gameData.vipLevels[i].vipGoldDungeonEnabled,
				true,
				gameData.vipLevels[i].rewardStarEssence,
				gameData.vipLevels[i].remotePotionShopEnabled
			));
		}

		// Each buff attaches to the VIP level with the same number. The Find result is used
		// unchecked, so the level must exist.
		for (int i=0; i<gameData.vipLevelBuffs.Length; i++) {
			int nVipLevel = gameData.vipLevelBuffs[i].vipLevel;
			VIPLevel vipLevel = Config.instance.VIPLevelList.Find(a => a.VipLevel == nVipLevel);
			vipLevel.VipLevelBuffList.Add(new VipLevelBuff(
				nVipLevel,
				gameData.vipLevelBuffs[i].attrId,
				(float)gameData.vipLevelBuffs[i].value
			));
		}

		// Rewards attach the same way. A row holds both an item id and count and a pet id and
		// instance id, plus a type. All of them are stored as given.
		for (int i=0; i<gameData.vipLevelRewards.Length; i++) {
			int nVipLevel = gameData.vipLevelRewards[i].vipLevel;
			VIPLevel vipLevel = Config.instance.VIPLevelList.Find(a => a.VipLevel == nVipLevel);
			vipLevel.VipLevelRewardList.Add(new VipLevelReward(
				nVipLevel,
				gameData.vipLevelRewards[i].rewardNo,
				gameData.vipLevelRewards[i].type,
				gameData.vipLevelRewards[i].itemId,
				gameData.vipLevelRewards[i].count,
				gameData.vipLevelRewards[i].petId,
				gameData.vipLevelRewards[i].petInstanceId
			));
		}

		// Weighting factors per stat, hero and attribute. The (int) cast drops any fraction of the
		// payload value.
		Config.instance.StatWeightingFactorList = new List<StatWeightingFactor>();
		for(int i = 0; i < gameData.statWeightingFactors.Length; i++){
			Config.instance.StatWeightingFactorList.Add(new StatWeightingFactor(
				gameData.statWeightingFactors[i].statId,
				gameData.statWeightingFactors[i].heroId,
				gameData.statWeightingFactors[i].attrId,
				(int)gameData.statWeightingFactors[i].value
			));
		}

		// Enchant sets are sorted before they are stored, and their buffs are attached after the
		// sort.
		var equippedGearEnchantSetList = new List<EquippedGearEnchantSet>();
		for (int i=0; i<gameData.equippedGearEnchantSets.Length; i++){
			equippedGearEnchantSetList.Add(new EquippedGearEnchantSet(
				gameData.equippedGearEnchantSets[i].setId, 
				gameData.equippedGearEnchantSets[i].enchantLevel, 
				gameData.equippedGearEnchantSets[i].count
			));
		}
		// Returns 1 when a has the smaller SetId, which puts larger ids first. Ids 1, 3, 2 come
		// out as 3, 2, 1.
		equippedGearEnchantSetList.Sort(delegate (EquippedGearEnchantSet a, EquippedGearEnchantSet b) {
			if (a.SetId < b.SetId) return 1;
			else if (a.SetId > b.SetId) return -1;
			return 0;
		});
		Config.instance.EquippedGearEnchantSetList = equippedGearEnchantSetList;

		// Buffs find their set by SetId, so the sorted position does not affect where a buff goes.
		for (int i=0; i<gameData.equippedGearEnchantSetBuffs.Length; i++) {
			int nSetId = gameData.equippedGearEnchantSetBuffs[i].setId;
			EquippedGearEnchantSet set = Config.instance.EquippedGearEnchantSetList.Find(a => a.SetId == nSetId);
			set.EquippedGearEnchantSetBuffList.Add(new EquippedGearEnchantSetBuff(
				nSetId,
				gameData.equippedGearEnchantSetBuffs[i].attrId,
				(float)gameData.equippedGearEnchantSetBuffs[i].value
			));
		}

		// Grade sets follow the same pattern as enchant sets, with an extra blessed flag on each
		// row.
		var equippedGearGradeSetList = new List<EquippedGearGradeSet>();
		for (int i=0; i<gameData.equippedGearGradeSets.Length; i++){
			equippedGearGradeSetList.Add(new EquippedGearGradeSet(
				gameData.equippedGearGradeSets[i].setId, 
				gameData.equippedGearGradeSets[i].grade, 
				gameData.equippedGearGradeSets[i].count,
				gameData.equippedGearGradeSets[i].blessed
			));
		}
		// Also descending by SetId. The grade, count and blessed flag take no part in the order.
		equippedGearGradeSetList.Sort(delegate (EquippedGearGradeSet a, EquippedGearGradeSet b) {
			if (a.SetId < b.SetId) return 1;
			else if (a.SetId > b.SetId) return -1;
			return 0;
		});
		Config.instance.EquippedGearGradeSetList = equippedGearGradeSetList;

		// Buff rows must name a SetId that exists among the grade sets, because the lookup result
		// is used unchecked.
		for (int i=0; i<gameData.equippedGearGradeSetBuffs.Length; i++) {
			int nSetId = gameData.equippedGearGradeSetBuffs[i].setId;
			EquippedGearGradeSet set = Config.instance.EquippedGearGradeSetList.Find(a => a.SetId == nSetId);
			set.EquippedGearGradeSetBuffList.Add(new EquippedGearGradeSetBuff(
				nSetId,
				gameData.equippedGearGradeSetBuffs[i].attrId,
				(float)gameData.equippedGearGradeSetBuffs[i].value
			));
		}

		// The cursed dock block is optional. Without cursedDock in the payload, this method does
		// not assign Config.instance.CursedDock, and none of its NPC, grade, waypoint or reward
		// rows are read.
		WPDCursedDock cursedDock = gameData.cursedDock;
		if(cursedDock != null){
			Config.instance.CursedDock = new CursedDock(
				cursedDock.requiredMainQuestId
				, cursedDock.enterCount
				, cursedDock.maxMemberCount
				, cursedDock.startDelayTime
				, cursedDock.limitTime
				, cursedDock.rewardDuration
				, cursedDock.exp
				, cursedDock.ownGold
				, (float)cursedDock.startXPosition
				, (float)cursedDock.startYPosition
				, (float)cursedDock.startZPosition
				, (float)cursedDock.startRadius
				, (float)cursedDock.endXPosition
				, (float)cursedDock.endYPosition
				, (float)cursedDock.endZPosition
				, cursedDock.locationId
				, cursedDock.requiredMountTier
				, cursedDock.rewardPick2UnOwnDia
				, cursedDock.rewardPick3UnOwnDia
				, cursedDock.rewardPick4UnOwnDia
				, cursedDock.rewardPickAllUnOwnDia
			);

			// The NPC comes from its own payload field and is read only inside this branch. Its
			// properties are read without a null check, so a payload that has cursedDock must also
			// have cursedDockNpc.
			WPDCursedDockNpc cursedDockNpc = gameData.cursedDockNpc;
			Config.instance.CursedDock.CursedDockNpc = new CursedDockNpc(
				cursedDockNpc.name
				, cursedDockNpc.nameKey
				, cursedDockNpc.level
				, cursedDockNpc.maxHp
				, cursedDockNpc.physicalDefense
				, cursedDockNpc.magicalDefense
				, cursedDockNpc.dodge
				, (float)cursedDockNpc.moveSpeed
			);

			WPDCursedDockClearGrade[] cursedDockClearGrade = gameData.cursedDockClearGrades;
			// Clear grades pair the NPC's remaining HP rate with a reward rate, in payload order.
			for(int i = 0; i < gameData.cursedDockClearGrades.Length; i++){
				Config.instance.CursedDock.CursedDockClearGradeList.Add(new CursedDockClearGrade(
					gameData.cursedDockClearGrades[i].clearGradeId,
					gameData.cursedDockClearGrades[i].npcRemainHpRate,
					gameData.cursedDockClearGrades[i].rewardRate
				));
			}

			// Waypoints keep their wayPointNo but are appended in payload order. The list is in
			// number order only if the payload sends it that way.
			for(int i = 0; i < gameData.cursedDockWayPoints.Length; i++){
				Config.instance.CursedDock.CursedDockWayPointList.Add(new CursedDockWayPoint(
					gameData.cursedDockWayPoints[i].wayPointNo,
					(float)gameData.cursedDockWayPoints[i].xPosition,
					(float)gameData.cursedDockWayPoints[i].yPosition,
					(float)gameData.cursedDockWayPoints[i].zPosition
				));
			}

			// Available rewards are pairs of reward number and item id.
			for (int i = 0; i < gameData.cursedDockAvailableRewards.Length; i++){
				Config.instance.CursedDock.CursedDockAvailableRewardList.Add(new CursedDockAvailableReward(
					gameData.cursedDockAvailableRewards[i].rewardNo,
					gameData.cursedDockAvailableRewards[i].itemId
				));
			}

		}

		// Categories carry depth and group numbers, but no tree is built here. The parent-child
		// shape stays in those fields.
		Config.instance.MarketCategoryList = new List<MarketCategory>();
		for(int i = 0; i < gameData.marketCategories.Length; i++){
			Config.instance.MarketCategoryList.Add(new MarketCategory(
				gameData.marketCategories[i].categoryId,
				gameData.marketCategories[i].depth,
				gameData.marketCategories[i].group,
				gameData.marketCategories[i].name,
				gameData.marketCategories[i].nameKey,
				gameData.marketCategories[i].subCategoryGroup
			));
		}

		// Locations include a flag for whether money buffs are enabled there. Several dungeon and
		// field blocks below store a locationId that refers to these rows.
		Config.instance.LocationList = new List<Location>();
		for(int i = 0; i < gameData.locations.Length; i++){
			Config.instance.LocationList.Add(new Location(
				gameData.locations[i].locationId,
				gameData.locations[i].name,
				gameData.locations[i].nameKey,
				gameData.locations[i].moneyBuffEnabled
			));
		}

		// Unlike cursedDock, gouthanMine has no null check, so the payload must always include it.
		WPDGouthanMine gouthanMine = gameData.gouthanMine;
		Config.instance.GouthanMine = new GouthanMine(
			gouthanMine.requiredMainQuestId
			, gouthanMine.miningCount
			, (float)gouthanMine.startXPosition
			, (float)gouthanMine.startYPosition
			, (float)gouthanMine.startZPosition
			, (float)gouthanMine.startRadius
			, (float)gouthanMine.safezoneXPosition
			, (float)gouthanMine.safezoneYPosition
			, (float)gouthanMine.safezoneZPosition
			, (float)gouthanMine.safezoneRadius
			, gouthanMine.locationId
			, gouthanMine.pkEnabled
		);

		// Minerals are appended to the GouthanMine created just above, so this loop must stay
		// below that assignment.
		for(int i = 0; i < gameData.gouthanMineMinerals.Length; i++){
			Config.instance.GouthanMine.GouthanMineMineralList.Add(new GouthanMineMineral(
				gameData.gouthanMineMinerals[i].mineralId
				, gameData.gouthanMineMinerals[i].name
				, gameData.gouthanMineMinerals[i].nameKey
				, gameData.gouthanMineMinerals[i].type
				, gameData.gouthanMineMinerals[i].size
				, gameData.gouthanMineMinerals[i].ownGold
				, gameData.gouthanMineMinerals[i].magicPowder
				, gameData.gouthanMineMinerals[i].ownDia
				, gameData.gouthanMineMinerals[i].miningDuration
				, gameData.gouthanMineMinerals[i].regenDuration
				, (float)gameData.gouthanMineMinerals[i].miningRange
			));
		}

		// Arrangements place a mineral id at a position and rotation. mineralId is stored as given
		// and not checked against the mineral rows.
		for(int i = 0; i < gameData.gouthanMineMineralArranges.Length; i++){
			Config.instance.GouthanMine.GouthanMineMineralArrangeList.Add(new GouthanMineMineralArrange(
				gameData.gouthanMineMineralArranges[i].mineId
				, gameData.gouthanMineMineralArranges[i].arrangeId
				, gameData.gouthanMineMineralArranges[i].mineralId
				, (float)gameData.gouthanMineMineralArranges[i].xPosition
				, (float)gameData.gouthanMineMineralArranges[i].yPosition
				, (float)gameData.gouthanMineMineralArranges[i].zPosition
				, (float)gameData.gouthanMineMineralArranges[i].xRotation
				, (float)gameData.gouthanMineMineralArranges[i].yRotation
				, (float)gameData.gouthanMineMineralArranges[i].zRotation
			));
		}

		// Event schedules keep their start and end values as the payload sends them, with a reward
		// factor narrowed to float.
		for(int i = 0; i < gameData.gouthanMineEventSchedules.Length; i++){
			Config.instance.GouthanMine.GouthanMineEventScheduleList.Add(new GouthanMineEventSchedule(
				gameData.gouthanMineEventSchedules[i].scheduleId
				, gameData.gouthanMineEventSchedules[i].startTime
				, gameData.gouthanMineEventSchedules[i].endTime
				, (float)gameData.gouthanMineEventSchedules[i].rewardFactor
			));
		}

		// System messages are stored flat with their apply type.
		Config.instance.SystemMessageList = new List<SystemMessage>();
		for(int i = 0; i < gameData.systemMessages.Length; i++){
			Config.instance.SystemMessageList.Add(new SystemMessage(
				gameData.systemMessages[i].messageId
				, gameData.systemMessages[i].description
				, gameData.systemMessages[i].descriptionKey
				, gameData.systemMessages[i].applyType
			));
		}

		// Menu activations tie an icon and menu type to a required main quest id.
		Config.instance.MenuActivationList = new List<MenuActivation>();
		for(int i = 0; i < gameData.menuActivations.Length; i++){
			Config.instance.MenuActivationList.Add(new MenuActivation(
				gameData.menuActivations[i].activationNo
				, gameData.menuActivations[i].requiredMainQuestId
				, gameData.menuActivations[i].iconId
				, gameData.menuActivations[i].menuType
				, gameData.menuActivations[i].description
				, gameData.menuActivations[i].descriptionKey
				, gameData.menuActivations[i].displayType
				, gameData.menuActivations[i].title
				, gameData.menuActivations[i].titleKey
			));
		}

		// Growth entries are stored flat. The hero level table below refers to them by entryId.
		Config.instance.GrowthEntryList = new List<GrowthEntry>();
		for(int i = 0; i < gameData.growthEntries.Length; i++){
			Config.instance.GrowthEntryList.Add(new GrowthEntry(
				gameData.growthEntries[i].entryId
				, gameData.growthEntries[i].description
				, gameData.growthEntries[i].descriptionKey
				, gameData.growthEntries[i].isAdvancedEntry
			));
		}

		// One row per level and entry, each with a value.
		Config.instance.HeroLevelGrowthEntryList = new List<HeroLevelGrowthEntry>();
		for(int i = 0; i < gameData.heroLevelGrowthEntries.Length; i++){
			Config.instance.HeroLevelGrowthEntryList.Add(new HeroLevelGrowthEntry(
				gameData.heroLevelGrowthEntries[i].level
				, gameData.heroLevelGrowthEntries[i].entryId
				, gameData.heroLevelGrowthEntries[i].value
			));
		}

		// Preset gear per hero and tier, with grade and enchant level.
		Config.instance.HeroSetGearList = new List<HeroSetGear>();
		for(int i = 0; i < gameData.heroSetGears.Length; i++){
			Config.instance.HeroSetGearList.Add(new HeroSetGear(
				gameData.heroSetGears[i].heroId
				, gameData.heroSetGears[i].tier
				, gameData.heroSetGears[i].gearId
				, gameData.heroSetGears[i].grade
				, gameData.heroSetGears[i].enchantLevel
			));
		}

		// Money buffs are created before their attribute rows.
		Config.instance.MoneyBuffList = new List<MoneyBuff>();
		for(int i = 0; i < gameData.moneyBuffs.Length; i++){
			Config.instance.MoneyBuffList.Add(new MoneyBuff(
				gameData.moneyBuffs[i].buffId
				, gameData.moneyBuffs[i].name
				, gameData.moneyBuffs[i].nameKey
				, gameData.moneyBuffs[i].duration
				, gameData.moneyBuffs[i].moneyType
				, gameData.moneyBuffs[i].price
			));
		}

		// Attributes attach by BuffId. An unknown buff id leaves Find returning null, and the Add
		// then throws.
		for(int i = 0; i < gameData.moneyBuffAttrs.Length; i++){
			int nBuffId = gameData.moneyBuffAttrs[i].buffId;
			MoneyBuff moneyBuff = Config.instance.MoneyBuffList.Find(a => a.BuffId == nBuffId);
			moneyBuff.MoneyBuffAttrList.Add(new MoneyBuffAttr(
				nBuffId
				, gameData.moneyBuffAttrs[i].attrId
				, (float)gameData.moneyBuffAttrs[i].value
			));
		}

		// Daily quest rewards and their items go into separate flat lists, and no nesting is done
		// here. The item rows carry a group id instead of a parent reference.
		Config.instance.DailyQuestRewardList = new List<DailyQuestReward>();
		for(int i = 0; i < gameData.dailyQuestRewards.Length; i++){
			Config.instance.DailyQuestRewardList.Add(new DailyQuestReward(
				gameData.dailyQuestRewards[i].rewardId
				, gameData.dailyQuestRewards[i].exp
			));
		}

		Config.instance.DailyQuestRewardItemList = new List<DailyQuestRewardItem>();
		for(int i = 0; i < gameData.dailyQuestRewardItems.Length; i++){
			Config.instance.DailyQuestRewardItemList.Add(new DailyQuestRewardItem(
				gameData.dailyQuestRewardItems[i].rewardItemGroupId
				, gameData.dailyQuestRewardItems[i].itemId
				, gameData.dailyQuestRewardItems[i].count
			));
		}

		// Round rewards add star essence to the exp of the per-quest rewards.
		Config.instance.DailyQuestRoundRewardList = new List<DailyQuestRoundReward>();
		for(int i = 0; i < gameData.dailyQuestRoundRewards.Length; i++){
			Config.instance.DailyQuestRoundRewardList.Add(new DailyQuestRoundReward(
				gameData.dailyQuestRoundRewards[i].rewardId
				, gameData.dailyQuestRoundRewards[i].exp
				, gameData.dailyQuestRoundRewards[i].starEssense
			));
		}

		Config.instance.DailyQuestRoundRewardItemList = new List<DailyQuestRoundRewardItem>();
		for(int i = 0; i < gameData.dailyQuestRoundRewardItems.Length; i++){
			Config.instance.DailyQuestRoundRewardItemList.Add(new DailyQuestRoundRewardItem(
				gameData.dailyQuestRoundRewardItems[i].rewardItemGroupId
				, gameData.dailyQuestRoundRewardItems[i].itemId
				, gameData.dailyQuestRoundRewardItems[i].count
			));
		}

		// Suppression rewards per reward id, with own dia and exp.
		Config.instance.SuppressionQuestRoundRewardList = new List<SuppressionQuestRoundReward>();
		for(int i = 0; i < gameData.suppressionQuestRoundRewards.Length; i++){
			Config.instance.SuppressionQuestRoundRewardList.Add(new SuppressionQuestRoundReward(
				gameData.suppressionQuestRoundRewards[i].rewardId
				, gameData.suppressionQuestRoundRewards[i].ownDia
				, gameData.suppressionQuestRoundRewards[i].exp
			));
		}

		// The marble recipe is a single object read without a null check, so the payload must
		// include marbleRecipe.
		WPDMarbleRecipe marbleRecipe = gameData.marbleRecipe;
		Config.instance.MarbleRecipe = new MarbleRecipe(
			marbleRecipe.requiredGold
			, marbleRecipe.marblePieceId
			, marbleRecipe.marblePieceCount
			, marbleRecipe.questionPieceId
			, marbleRecipe.questionPieceCount
			, marbleRecipe.successRate
		);

		// Pet phases hold only their id.
		Config.instance.PetPhaseList = new List<PetPhase>();
		for(int i = 0; i < gameData.petPhases.Length; i++){
			Config.instance.PetPhaseList.Add(new PetPhase(
				gameData.petPhases[i].phaseId
			));
		}

		// Pets are created before their level rows and also store phase and hero ids as given.
		Config.instance.PetList = new List<Pet>();
		for(int i = 0; i < gameData.pets.Length; i++){
			Config.instance.PetList.Add(new Pet(
				gameData.pets[i].petId
				, gameData.pets[i].name
				, gameData.pets[i].nameKey
				, gameData.pets[i].phaseId
				, gameData.pets[i].heroId
				, gameData.pets[i].requiredHeroLevel
				, gameData.pets[i].ridable
				, (float)gameData.pets[i].viewScale
				, (float)gameData.pets[i].advanceViewScale
			));
		}

		// Levels attach by PetId. Each level carries its own stats and disassembly values.
		for(int i = 0; i < gameData.petLevels.Length; i++){
			int nPetId = gameData.petLevels[i].petId;
			Pet pet = Config.instance.PetList.Find(a => a.PetId == nPetId);
			pet.PetLevelList.Add(new PetLevel(
				nPetId
				, gameData.petLevels[i].level
				, gameData.petLevels[i].requiredHeart
				, gameData.petLevels[i].physicalOffense
				, gameData.petLevels[i].magicalOffense
				, gameData.petLevels[i].physicalDefense
				, gameData.petLevels[i].magicalDefense
				, gameData.petLevels[i].accuracy
				, gameData.petLevels[i].maxHp
				, (float)gameData.petLevels[i].moveSpeed
				, gameData.petLevels[i].dodge
				, gameData.petLevels[i].addDamage
				, gameData.petLevels[i].hpPerHit
				, gameData.petLevels[i].hpAmp
				, gameData.petLevels[i].disassembleHeart
				, gameData.petLevels[i].qualityDisassembleUnOwnDia
				, gameData.petLevels[i].qualityDisassembleHeart
			));
		}

		// The field of honor object has no null check, and the ranking reward loops below append
		// to it.
		WPDFieldOfHonor fieldOfHonor = gameData.fieldOfHonor;
		Config.instance.FOH = new FieldOfHonor(
			fieldOfHonor.requiredMainQuestId
			, fieldOfHonor.freeChallengeCount
			, fieldOfHonor.additionalChallengeUnOwnDia
			, fieldOfHonor.waitingTimeResetUnOwnDia
			, fieldOfHonor.waitingTime
			, fieldOfHonor.startDelayTime
			, fieldOfHonor.limitTime
			, fieldOfHonor.rewardDuration
			, fieldOfHonor.rankingRewardInterval
			, fieldOfHonor.sceneName
			, (float)fieldOfHonor.startXPosition
			, (float)fieldOfHonor.startYPosition
			, (float)fieldOfHonor.startZPosition
			, (float)fieldOfHonor.targetXPosition
			, (float)fieldOfHonor.targetYPosition
			, (float)fieldOfHonor.targetZPosition
			, fieldOfHonor.locationId
		);

		// Ranking rewards are brackets from minRank to maxRank with an exp amount.
		for(int i = 0; i < gameData.fieldOfHonorRankingRewards.Length; i++){
			Config.instance.FOH.FieldOfHonorRankingRewardList.Add(new FieldOfHonorRankingReward(
				gameData.fieldOfHonorRankingRewards[i].minRank
				, gameData.fieldOfHonorRankingRewards[i].maxRank
				, gameData.fieldOfHonorRankingRewards[i].exp
			));
		}

		// An item row attaches to the bracket whose MinRank and MaxRank both match. A 1 to 10
		// bracket does not take an item row for 1 to 5, and the Find result is used unchecked.
		for(int i = 0; i < gameData.fieldOfHonorRankingRewardItems.Length; i++){
			int nMinRank = gameData.fieldOfHonorRankingRewardItems[i].minRank;
			int nMaxRank = gameData.fieldOfHonorRankingRewardItems[i].maxRank;
			FieldOfHonorRankingReward reward = Config.instance.FOH.FieldOfHonorRankingRewardList.Find(a => a.MinRank == nMinRank && a.MaxRank == nMaxRank);
			reward.FieldOfHonorRankingRewardItemList.Add(new FieldOfHonorRankingRewardItem(
				nMinRank
				, nMaxRank
				, gameData.fieldOfHonorRankingRewardItems[i].itemId
				, gameData.fieldOfHonorRankingRewardItems[i].itemCount
			));
		}

		// The abyss tower has no null check. Its floor list is filled right after.
		WPDAbyssTower abyssTower = gameData.abyssTower;
		Config.instance.AbyssTower = new AbyssTower(
			abyssTower.requiredMainQuestId
			, abyssTower.startDelayTime
			, abyssTower.limitTime
			, abyssTower.locationId
		);
		// Floors carry start and spawn positions plus separate clear and sweep rewards.
		for(int i = 0; i < gameData.abyssTowerFloors.Length; i++){
			Config.instance.AbyssTower.AbyssTowerFloorList.Add(new AbyssTowerFloor(
				gameData.abyssTowerFloors[i].floor
				, gameData.abyssTowerFloors[i].sceneName
				, gameData.abyssTowerFloors[i].clearOwnGold
				, gameData.abyssTowerFloors[i].clearStarEssense
				, gameData.abyssTowerFloors[i].sweepOwnGold
				, gameData.abyssTowerFloors[i].sweepStarEssense
				, (float)gameData.abyssTowerFloors[i].startXPosition
				, (float)gameData.abyssTowerFloors[i].startYPosition
				, (float)gameData.abyssTowerFloors[i].startZPosition
				, (float)gameData.abyssTowerFloors[i].spawnXPosition
				, (float)gameData.abyssTowerFloors[i].spawnYPosition
				, (float)gameData.abyssTowerFloors[i].spawnZPosition
				, (float)gameData.abyssTowerFloors[i].spawnRadius
				, gameData.abyssTowerFloors[i].clearItemId
				, gameData.abyssTowerFloors[i].clearItemCount
				, gameData.abyssTowerFloors[i].sweepItemId
				, gameData.abyssTowerFloors[i].sweepItemCount
				, gameData.abyssTowerFloors[i].recommendPower
			));
		}

		// The arena also has no null check. Its buff, reward and schedule loops follow.
		WPDArena arena = gameData.arena;
		Config.instance.Arena = new Arena(
			arena.requiredMainQuestId
			, arena.recommendPower
			, arena.sceneName
			, (float)arena.startXPosition
			, (float)arena.startYPosition
			, (float)arena.startZPosition
			, arena.startDelayTime
			, arena.limitTime
			, arena.maxMemberCount
			, arena.pointPerKill
			, arena.winnerPoint
			, arena.winnerBuffDuration
			, arena.locationId
			, arena.teleportConsumeFp
			, arena.maxPlayCount
			, arena.requiredMountTier
			, arena.resurrectionInvincibleTime
		);

		// Winner buffs are attribute and value pairs, with the value narrowed to float.
		for(int i = 0; i < gameData.arenaWinnerBuffs.Length; i++){
			Config.instance.Arena.ArenaWinnerBuffList.Add(new ArenaWinnerBuff(
				gameData.arenaWinnerBuffs[i].attrId
				, (float)gameData.arenaWinnerBuffs[i].value
			));
		}

		// The (int) cast narrows the payload's item id to the constructor's type.
		for(int i = 0; i < gameData.arenaAvailableRewards.Length; i++){
			Config.instance.Arena.ArenaAvailableRewardList.Add(new ArenaAvailableReward(
				gameData.arenaAvailableRewards[i].rewardNo
				, (int)gameData.arenaAvailableRewards[i].itemId
			));
		}

		// Open schedules reuse the shared OpenSchedule type, which the ankou tomb, boss
		// annihilation, trade ship and tournament blocks also use.
		for(int i = 0; i < gameData.arenaOpenSchedules.Length; i++){
			Config.instance.Arena.OpenScheduleList.Add(new OpenSchedule(
				gameData.arenaOpenSchedules[i].scheduleId
				, gameData.arenaOpenSchedules[i].openTime
			));
		}

		// The tournament trial is built only when present.
		WPDTournamentArenaTrial tournamentArenaTrial = gameData.tournamentArenaTrial;
		if(tournamentArenaTrial != null){
			Config.instance.TournamentArenaTrial = new TournamentArenaTrial(
				tournamentArenaTrial.requiredMainQuestId
				, tournamentArenaTrial.requiredMountTier
				, tournamentArenaTrial.recommendPower
				, tournamentArenaTrial.maxPlayCount
				, tournamentArenaTrial.startXPosition
				, tournamentArenaTrial.startYPosition
				, tournamentArenaTrial.startZPosition
				, tournamentArenaTrial.startDelayTime
				, tournamentArenaTrial.limitTime
				, tournamentArenaTrial.resurrectionPopupTime
				, tournamentArenaTrial.resurrectionInvincibleTime
				, tournamentArenaTrial.maxMemberCount
				, tournamentArenaTrial.pointPerKill
				, tournamentArenaTrial.locationId
				, tournamentArenaTrial.sceneName
				, tournamentArenaTrial.resultPopupTime
			);
		}else if(tournamentArenaTrial == null){
			// A missing trial is only logged, and this pass does not assign
			// Config.instance.TournamentArenaTrial.
			Debug.Log("tournamentArenaTrial is null");
		}

		// Available rewards are appended to the trial object's list as pairs of reward number and
		// item id.
		for(int i = 0; i < gameData.tournamentArenaTrialAvailableRewards.Length; i++){
			Config.instance.TournamentArenaTrial.TournamentArenaTrialAvailableRewardList.Add(new TournamentArenaTrialAvailableReward(
				gameData.tournamentArenaTrialAvailableRewards[i].rewardNo
				, gameData.tournamentArenaTrialAvailableRewards[i].itemId
			));
		}

		// Each row is keyed by tradition and holds three parallel groups (exp, achieve point, fame
		// point), each with its own per-point value and limit.
		Config.instance.TournamentArenaTrialRewardList = new List<TournamentArenaTrialReward>();
		for(int i = 0; i < gameData.tournamentArenaTrialRewards.Length; i++){
			Config.instance.TournamentArenaTrialRewardList.Add(new TournamentArenaTrialReward(
				gameData.tournamentArenaTrialRewards[i].tradition
				, gameData.tournamentArenaTrialRewards[i].exp
				, gameData.tournamentArenaTrialRewards[i].pointPerExp
				, gameData.tournamentArenaTrialRewards[i].expPointLimit
				, gameData.tournamentArenaTrialRewards[i].achievePoint
				, gameData.tournamentArenaTrialRewards[i].pointPerAchievePoint
				, gameData.tournamentArenaTrialRewards[i].achievePointLimit
				, gameData.tournamentArenaTrialRewards[i].famePoint
				, gameData.tournamentArenaTrialRewards[i].pointPerFamePoint
				, gameData.tournamentArenaTrialRewards[i].famePointLimit
			));
		}

		// Trial open times are appended to the trial's own schedule list.
		for(int i = 0; i < gameData.tournamentArenaTrialOpenSchedules.Length; i++){
			Config.instance.TournamentArenaTrial.OpenScheduleList.Add(new OpenSchedule(
				gameData.tournamentArenaTrialOpenSchedules[i].scheduleId
				, gameData.tournamentArenaTrialOpenSchedules[i].openTime
			));
		}

		// The final stage is built only when present.
		WPDTournamentArenaFinal tournamentArenaFinal = gameData.tournamentArenaFinal;
		if(tournamentArenaFinal != null){
			Config.instance.TournamentArenaFinal = new TournamentArenaFinal(
				tournamentArenaFinal.cutoffRanking
				, tournamentArenaFinal.startXPosition
				, tournamentArenaFinal.startYPosition
				, tournamentArenaFinal.startZPosition
				, tournamentArenaFinal.startDelayTime
				, tournamentArenaFinal.limitTime
				, tournamentArenaFinal.resurrectionPopupTime
				, tournamentArenaFinal.resurrectionInvincibleTime
				, tournamentArenaFinal.pointPerKill
				, tournamentArenaFinal.winnerPoint
				, tournamentArenaFinal.winnerBuffDuration
				, tournamentArenaFinal.locationId
				, tournamentArenaFinal.sceneName
				, tournamentArenaFinal.resultPopupTime
			);
		}
	
		// Ranking rewards are flat rows keyed by ranking, each naming an item, a count and an
		// owned flag.
		Config.instance.TournamentArenaTrialRankingRewardList = new List<TournamentArenaTrialRankingReward>();
		for(int i = 0; i < gameData.tournamentArenaTrialRankingRewards.Length; i++){
			Config.instance.TournamentArenaTrialRankingRewardList.Add(new TournamentArenaTrialRankingReward(
				gameData.tournamentArenaTrialRankingRewards[i].ranking
				, gameData.tournamentArenaTrialRankingRewards[i].itemId
				, gameData.tournamentArenaTrialRankingRewards[i].count
				, gameData.tournamentArenaTrialRankingRewards[i].owned
			));
		}

		// Final rewards mirror the trial reward layout, one row per tradition.
		Config.instance.TournamentArenaFinalRewardList = new List<TournamentArenaFinalReward>();
		for(int i = 0; i < gameData.tournamentArenaFinalRewards.Length; i++){
			Config.instance.TournamentArenaFinalRewardList.Add(new TournamentArenaFinalReward(
				gameData.tournamentArenaFinalRewards[i].tradition
				, gameData.tournamentArenaFinalRewards[i].exp
				, gameData.tournamentArenaFinalRewards[i].pointPerExp
				, gameData.tournamentArenaFinalRewards[i].expPointLimit
				, gameData.tournamentArenaFinalRewards[i].achievePoint
				, gameData.tournamentArenaFinalRewards[i].pointPerAchievePoint
				, gameData.tournamentArenaFinalRewards[i].achievePointLimit
				, gameData.tournamentArenaFinalRewards[i].famePoint
				, gameData.tournamentArenaFinalRewards[i].pointPerFamePoint
				, gameData.tournamentArenaFinalRewards[i].famePointLimit
			));
		}

		// Final ranking rewards mirror the trial ranking rewards.
		Config.instance.TournamentArenaFinalRankingRewardList = new List<TournamentArenaFinalRankingReward>();
		for(int i = 0; i < gameData.tournamentArenaFinalRankingRewards.Length; i++){
			Config.instance.TournamentArenaFinalRankingRewardList.Add(new TournamentArenaFinalRankingReward(
				gameData.tournamentArenaFinalRankingRewards[i].ranking
				, gameData.tournamentArenaFinalRankingRewards[i].itemId
				, gameData.tournamentArenaFinalRankingRewards[i].count
				, gameData.tournamentArenaFinalRankingRewards[i].owned
			));
		}

		// Winner buffs are appended to the final object's list as attribute and value pairs.
		for(int i = 0; i < gameData.tournamentArenaWinnerBuffs.Length; i++){
			Config.instance.TournamentArenaFinal.TournamentArenaWinnerBuffList.Add(new TournamentArenaWinnerBuff(
				gameData.tournamentArenaWinnerBuffs[i].attrId
				, (float)gameData.tournamentArenaWinnerBuffs[i].value
			));
		}

		// Resurrection costs per count: revival stones and a dia price.
		Config.instance.TournamentArenaTrialResurrectionList = new List<TournamentArenaTrialResurrection>();
		for(int i = 0; i < gameData.tournamentArenaTrialResurrections.Length; i++){
			Config.instance.TournamentArenaTrialResurrectionList.Add(new TournamentArenaTrialResurrection(
				gameData.tournamentArenaTrialResurrections[i].resurrectionCount
				, gameData.tournamentArenaTrialResurrections[i].revivalStone
				, gameData.tournamentArenaTrialResurrections[i].unOwnDia
			));
		}

		// Resurrection costs for the final stage use the same layout.
		Config.instance.TournamentArenaFinalResurrectionList = new List<TournamentArenaFinalResurrection>();
		for(int i = 0; i < gameData.tournamentArenaFinalResurrections.Length; i++){
			Config.instance.TournamentArenaFinalResurrectionList.Add(new TournamentArenaFinalResurrection(
				gameData.tournamentArenaFinalResurrections[i].resurrectionCount
				, gameData.tournamentArenaFinalResurrections[i].revivalStone
				, gameData.tournamentArenaFinalResurrections[i].unOwnDia
			));
		}

		// The team battlefield and its rewards are read only when teamBattlefield is present, so
		// the reward loop sits inside the guard.
		WPDTeamBattlefield teamBattlefield = gameData.teamBattlefield;
		if(teamBattlefield != null){
			Config.instance.TeamBattlefield = new TeamBattlefield(
				teamBattlefield.requiredMainQuestId
				, teamBattlefield.requiredMountTier
				, teamBattlefield.recommendPower
				, teamBattlefield.sceneName
				, (float)teamBattlefield.startXPosition
				, (float)teamBattlefield.startYPosition
				, (float)teamBattlefield.startZPosition
				, (float)teamBattlefield.startRadius
				, teamBattlefield.startDelayTime
				, teamBattlefield.limitTime
				, teamBattlefield.openTime
				, teamBattlefield.maxMemberCount
				, teamBattlefield.maxMemberCountPerTeam
				, teamBattlefield.pointPerKill
				, teamBattlefield.rewardDuration
				, teamBattlefield.maxPlayCount
				, teamBattlefield.locationId
				, teamBattlefield.battleDelayTime
				, teamBattlefield.resurrectionInvincibleTime
				, teamBattlefield.winPoint
			);

			for(int i = 0; i < gameData.teamBattlefieldAvailableRewards.Length; i++){
				Config.instance.TeamBattlefield.TeamBattlefieldAvailableRewardList.Add(new TeamBattlefieldAvailableReward(
					gameData.teamBattlefieldAvailableRewards[i].rewardNo
					, (int)gameData.teamBattlefieldAvailableRewards[i].itemId
				));
			}
		}

		// The job battlefield is guarded the same way, and its rewards and winner buffs are read
		// only inside the branch.
		WPDJobBattlefield jobBattlefield = gameData.jobBattlefield;
		if(jobBattlefield != null){
			Config.instance.JobBattlefield = new JobBattlefield(
				jobBattlefield.requiredMainQuestId
				, jobBattlefield.requiredMountTier
				, jobBattlefield.recommendPower
				, jobBattlefield.sceneName
				, (float)jobBattlefield.startXPosition
				, (float)jobBattlefield.startYPosition
				, (float)jobBattlefield.startZPosition
				, (float)jobBattlefield.startRadius
				, jobBattlefield.startDelayTime
				, jobBattlefield.limitTime
				, jobBattlefield.openTime
				, jobBattlefield.maxMemberCount
				, jobBattlefield.maxMemberCountPerJob
				, jobBattlefield.pointPerKill
				, jobBattlefield.rewardDuration
				, jobBattlefield.maxPlayCount
				, jobBattlefield.locationId
			);

			for(int i = 0; i < gameData.jobBattlefieldAvailableRewards.Length; i++){
				Config.instance.JobBattlefield.JobBattlefieldAvailableRewardList.Add(new JobBattlefieldAvailableReward(
					gameData.jobBattlefieldAvailableRewards[i].rewardNo
					, (int)gameData.jobBattlefieldAvailableRewards[i].itemId
				));
			}

			for(int i = 0; i < gameData.jobBattlefieldWinnerBuffs.Length; i++){
				Config.instance.JobBattlefield.JobBattlefieldWinnerBuffList.Add(new JobBattlefieldWinnerBuff(
					gameData.jobBattlefieldWinnerBuffs[i].attrId
					, (float)gameData.jobBattlefieldWinnerBuffs[i].value
				));
			}
		}

		// The guild battlefield follows the same guarded pattern.
		WPDGuildBattlefield guildBattlefield = gameData.guildBattlefield;
		if(guildBattlefield != null){
			Config.instance.GuildBattlefield = new GuildBattlefield(
				guildBattlefield.requiredMainQuestId
				, guildBattlefield.requiredMountTier
				, guildBattlefield.recommendPower
				, guildBattlefield.sceneName
				, (float)guildBattlefield.startXPosition
				, (float)guildBattlefield.startYPosition
				, (float)guildBattlefield.startZPosition
				, (float)guildBattlefield.startRadius
				, guildBattlefield.startDelayTime
				, guildBattlefield.limitTime
				, guildBattlefield.openTime
				, guildBattlefield.maxMemberCount
				, guildBattlefield.maxMemberCountPerGuild
				, guildBattlefield.pointPerKill
				, guildBattlefield.rewardDuration
				, guildBattlefield.maxPlayCount
				, guildBattlefield.locationId
				, guildBattlefield.resurrectionInvincibleTime
			);

			for(int i = 0; i < gameData.guildBattlefieldAvailableRewards.Length; i++){
				Config.instance.GuildBattlefield.GuildBattlefieldAvailableRewardList.Add(new GuildBattlefieldAvailableReward(
					gameData.guildBattlefieldAvailableRewards[i].rewardNo
					, (int)gameData.guildBattlefieldAvailableRewards[i].itemId
				));
			}

			for(int i = 0; i < gameData.guildBattlefieldWinnerBuffs.Length; i++){
				Config.instance.GuildBattlefield.GuildBattlefieldWinnerBuffList.Add(new GuildBattlefieldWinnerBuff(
					gameData.guildBattlefieldWinnerBuffs[i].attrId
					, (float)gameData.guildBattlefieldWinnerBuffs[i].value
				));
			}
		}

		// Link places name a continent and location by id and store a position. Neither id is
		// checked here.
		Config.instance.LinkPlaceList = new List<LinkPlace>();
		for(int i = 0; i < gameData.linkPlaces.Length; i++){
			Config.instance.LinkPlaceList.Add(new LinkPlace(
				gameData.linkPlaces[i].placeId,
				gameData.linkPlaces[i].name,
				gameData.linkPlaces[i].nameKey,
				gameData.linkPlaces[i].continentId,
				(float)gameData.linkPlaces[i].xPosition,
				(float)gameData.linkPlaces[i].yPosition,
				(float)gameData.linkPlaces[i].zPosition,
				gameData.linkPlaces[i].locationId
			));
		}

		// Actual training has no null check. Its additional-enter list is filled near the end of
		// the method, so this assignment must stay above that loop.
		WPDActualTraining actualTraining = gameData.actualTraining;
		Config.instance.ActualTraining = new ActualTraining(
			actualTraining.requiredMainQuestId
			, actualTraining.availableTime
			, actualTraining.sceneName
			, (float)actualTraining.startXPosition
			, (float)actualTraining.startYPosition
			, (float)actualTraining.startZPosition
			, actualTraining.locationId
			, actualTraining.additionalAvailableTime
			, actualTraining.pkEnabled
		);

		// Bead levels are flat rows keyed by bead id and level, each with one attribute and value.
		Config.instance.BeadLevelList = new List<BeadLevel>();
		for(int i = 0; i < gameData.beadLevels.Length; i++){
			Config.instance.BeadLevelList.Add(new BeadLevel(
				gameData.beadLevels[i].beadId
				, gameData.beadLevels[i].name
				, gameData.beadLevels[i].nameKey
				, gameData.beadLevels[i].beadRankId
				, gameData.beadLevels[i].level
				, gameData.beadLevels[i].exp
				, gameData.beadLevels[i].grade
				, gameData.beadLevels[i].requiredExp
				, gameData.beadLevels[i].attrId
				, (float)gameData.beadLevels[i].value
			));
		}

		// Bead make steps hold the bead powder cost for single and tenfold making.
		Config.instance.BeadMakeStepList = new List<BeadMakeStep>();
		for(int i = 0; i < gameData.beadMakeSteps.Length; i++){
			Config.instance.BeadMakeStepList.Add(new BeadMakeStep(
				gameData.beadMakeSteps[i].stepId
				, gameData.beadMakeSteps[i].make1xBeadPowder
				, gameData.beadMakeSteps[i].make10xBeadPowder
			));
		}

		// Socket extension costs per socket id.
		Config.instance.BeadSocketExtendRecipeList = new List<BeadSocketExtendRecipe>();
		for(int i = 0; i < gameData.beadSocketExtendRecipes.Length; i++){
			Config.instance.BeadSocketExtendRecipeList.Add(new BeadSocketExtendRecipe(
				gameData.beadSocketExtendRecipes[i].socketId
				, gameData.beadSocketExtendRecipes[i].unOwnDia
			));
		}

		// PvP modes have only an id and text with localization keys.
		Config.instance.PvpModeList = new List<PvpMode>();
		for(int i = 0; i < gameData.pvpModes.Length; i++){
			Config.instance.PvpModeList.Add(new PvpMode(
				gameData.pvpModes[i].pvpModeId
				, gameData.pvpModes[i].name
				, gameData.pvpModes[i].nameKey
				, gameData.pvpModes[i].description
				, gameData.pvpModes[i].descriptionKey
			));
		}

		// Chaotic steps pair a required PK point threshold with a factor, a punishable flag and a
		// color code.
		Config.instance.ChaoticStepList = new List<ChaoticStep>();
		for(int i = 0; i < gameData.chaoticSteps.Length; i++){
			Config.instance.ChaoticStepList.Add(new ChaoticStep(
				gameData.chaoticSteps[i].chaoticStepId
				, gameData.chaoticSteps[i].requiredPkPoint
				, (float)gameData.chaoticSteps[i].factor
				, gameData.chaoticSteps[i].pkPoint
				, gameData.chaoticSteps[i].punishable
				, gameData.chaoticSteps[i].colorCode
			));
		}

		// Donation entries hold an amount, a daily limit and the guild points granted.
		Config.instance.GuildDonationEntryList = new List<GuildDonationEntry>();
		for(int i = 0; i < gameData.guildDonationEntries.Length; i++){
			Config.instance.GuildDonationEntryList.Add(new GuildDonationEntry(
				gameData.guildDonationEntries[i].entryId
				, gameData.guildDonationEntries[i].amount
				, gameData.guildDonationEntries[i].dailyLimit
				, gameData.guildDonationEntries[i].guildPoint
			));
		}

		// Guild buffs are created before their level rows.
		Config.instance.GuildBuffList = new List<GuildBuff>();
		for(int i = 0; i < gameData.guildBuffs.Length; i++){
			Config.instance.GuildBuffList.Add(new GuildBuff(
				gameData.guildBuffs[i].buffId
				, gameData.guildBuffs[i].name
				, gameData.guildBuffs[i].nameKey
				, gameData.guildBuffs[i].consumeGuildPoint
				, gameData.guildBuffs[i].isGuildLevel
			));
		}

		// Levels attach by BuffId. The Find result is used unchecked.
		for(int i = 0; i < gameData.guildBuffLevels.Length; i++){
			int nBuffId = gameData.guildBuffLevels[i].buffId;
			GuildBuff foundBuff = Config.instance.GuildBuffList.Find(a => a.BuffId == nBuffId);
			foundBuff.GuildBuffLevelList.Add(new GuildBuffLevel(
				nBuffId
				, gameData.guildBuffLevels[i].level
				, gameData.guildBuffLevels[i].requiredWaterOfLife
				, gameData.guildBuffLevels[i].requiredUnOwnGold
				, gameData.guildBuffLevels[i].duration
				, (float)gameData.guildBuffLevels[i].factor
			));
		}

		// Guild products carry their own sortNo. The list itself is kept in payload order.
		Config.instance.GuildProductList = new List<GuildProduct>();
		for(int i = 0; i < gameData.guildProducts.Length; i++){
			Config.instance.GuildProductList.Add(new GuildProduct(
				gameData.guildProducts[i].productId
				, gameData.guildProducts[i].requiredGuildLevel
				, gameData.guildProducts[i].dailyChangeLimit
				, gameData.guildProducts[i].guildPoint
				, gameData.guildProducts[i].itemId
				, gameData.guildProducts[i].count
				, gameData.guildProducts[i].sortNo
			));
		}

		// Guild dungeons are created before their reward rows.
		Config.instance.GuildDungeonList  = new List<GuildDungeon>();
		for( int i = 0; i < gameData.guildDungeons.Length; i++){
			Config.instance.GuildDungeonList.Add(new GuildDungeon(
				gameData.guildDungeons[i].dungeonId
				, gameData.guildDungeons[i].sceneName
				, (float)gameData.guildDungeons[i].startXPosition
				, (float)gameData.guildDungeons[i].startYPosition
				, (float)gameData.guildDungeons[i].startZPosition
				, (float)gameData.guildDungeons[i].startRadius
				, gameData.guildDungeons[i].locationId
				, gameData.guildDungeons[i].spawnMonsterId
			));
		}

		// Rewards attach by DungeonId.
		for(int i = 0; i < gameData.guildDungeonAvailableRewards.Length; i++){
			int nDungeonId = gameData.guildDungeonAvailableRewards[i].dungeonId;
			GuildDungeon foundDungeon = Config.instance.GuildDungeonList.Find(a => a.DungeonId == nDungeonId);
			foundDungeon.GuildDungeonAvailableRewardList.Add(new GuildDungeonAvailableReward(
				nDungeonId
				, gameData.guildDungeonAvailableRewards[i].rewardNo
				, gameData.guildDungeonAvailableRewards[i].itemId
			));
		}

		// Member grades hold only an id, a name and a key.
		Config.instance.GuildMemberGradeList  = new List<GuildMemberGrade>();
		for(int i = 0; i < gameData.guildMemberGrades.Length; i++){
			Config.instance.GuildMemberGradeList.Add(new GuildMemberGrade(
				gameData.guildMemberGrades[i].guildMemberGrade
				, gameData.guildMemberGrades[i].name
				, gameData.guildMemberGrades[i].nameKey
			));
		}

		// The secret chamber has no null check. Its rewards and floors follow.
		WPDSecretChamber secretChamber = gameData.secretChamber;
		Config.instance.SecretChamber = new SecretChamber(
			secretChamber.requiredMainQuestId
			, secretChamber.enterCount
			, secretChamber.maxMemberCount
			, secretChamber.startDelayTime
			, secretChamber.limitTime
			, secretChamber.rewardDuration
			, secretChamber.beadPowder
			, secretChamber.exp
			, secretChamber.ownGold
			, (float)secretChamber.clearCrackRewardFactor
			, (float)secretChamber.failRewardFactor
			, secretChamber.locationId
			, secretChamber.requiredMountTier
		);

		// Available rewards are appended to the chamber created above.
		for(int i = 0; i < gameData.secretChamberAvailableRewards.Length; i++){
			Config.instance.SecretChamber.SecretChamberAvailableRewardList.Add(new SecretChamberAvailableReward(
				gameData.secretChamberAvailableRewards[i].rewardNo
				, gameData.secretChamberAvailableRewards[i].itemId
			));
		}

		// Floors are created before the portal loop, which finds them by Floor.
		for(int i = 0; i < gameData.secretChamberFloors.Length; i++){
			Config.instance.SecretChamber.SecretChamberFloorList.Add(new SecretChamberFloor(
				gameData.secretChamberFloors[i].floor
				, gameData.secretChamberFloors[i].name
				, gameData.secretChamberFloors[i].nameKey
				, gameData.secretChamberFloors[i].sceneName
				, (float)gameData.secretChamberFloors[i].startXPosition
				, (float)gameData.secretChamberFloors[i].startYPosition
				, (float)gameData.secretChamberFloors[i].startZPosition
				, (float)gameData.secretChamberFloors[i].startRadius
				, gameData.secretChamberFloors[i].monsterId
			));
		}

		// Each portal attaches to the floor with the same number. The floor must exist among the
		// floor rows.
		for(int i = 0; i < gameData.secretChamberFloorPortals.Length; i++){
			int nFloor = gameData.secretChamberFloorPortals[i].floor;
			SecretChamberFloor foundFloor = Config.instance.SecretChamber.SecretChamberFloorList.Find(a => a.Floor == nFloor);
			foundFloor.SecretChamberFloorPortalList.Add(new SecretChamberFloorPortal(
				nFloor
				, gameData.secretChamberFloorPortals[i].portalId
				, (float)gameData.secretChamberFloorPortals[i].xPosition
				, (float)gameData.secretChamberFloorPortals[i].yPosition
				, (float)gameData.secretChamberFloorPortals[i].zPosition
			));
		}

		// The fallen city has no null check.
		WPDFallenCity fallenCity = gameData.fallenCity;
		Config.instance.FallenCity = new FallenCity(
			fallenCity.requiredMainQuestId
			, fallenCity.enterCount
			, fallenCity.maxMemberCount
			, fallenCity.startDelayTime
			, fallenCity.limitTime
			, fallenCity.rewardDuration
			, fallenCity.exp
			, fallenCity.ownGold
			, (float)fallenCity.failRewardFactor
			, (float)fallenCity.startXPosition
			, (float)fallenCity.startYPosition
			, (float)fallenCity.startZPosition
			, (float)fallenCity.startRadius
			, fallenCity.sceneName
			, fallenCity.locationId
			, fallenCity.bossMonsterId
			, fallenCity.requiredMountTier
			, fallenCity.rewardPick2UnOwnDia
			, fallenCity.rewardPick3UnOwnDia
			, fallenCity.rewardPick4UnOwnDia
			, fallenCity.rewardPickAllUnOwnDia
		);

		// Fallen city rewards are reward number and item id pairs.
		for(int i = 0; i < gameData.fallenCityAvailableRewards.Length; i++){
			Config.instance.FallenCity.FallenCityAvailableRewardList.Add(new FallenCityAvailableReward(
				gameData.fallenCityAvailableRewards[i].rewardNo
				, gameData.fallenCityAvailableRewards[i].itemId
			));
		}

		// Hidden bosses record a monster and the monster and count required for it to appear.
		for(int i = 0; i < gameData.fallenCityHiddenBossMonsters.Length; i++){
			Config.instance.FallenCity.FallenCityHiddenBossMonsterList.Add(new FallenCityHiddenBossMonster(
				gameData.fallenCityHiddenBossMonsters[i].arrangeId
				, gameData.fallenCityHiddenBossMonsters[i].monsterId
				, gameData.fallenCityHiddenBossMonsters[i].requiredMonsterId
				, gameData.fallenCityHiddenBossMonsters[i].requiredMonsterCount
			));
		}

		// These rows attach to Gear objects by GearId, so GearList must already be filled. An
		// unknown gear id makes the Add throw.
		for(int i = 0; i < gameData.gearGradeDisassembleResults.Length; i++){
			int nGearId = gameData.gearGradeDisassembleResults[i].gearId;
			Gear foundGear = Config.instance.GearList.Find(a => a.GearId == nGearId);
			foundGear.GearGradeDisassembleResultList.Add(new GearGradeDisassembleResult(
				nGearId
				, gameData.gearGradeDisassembleResults[i].grade
				, gameData.gearGradeDisassembleResults[i].magicPowder
			));
		}

		// Each constellation is built with 0 for its last two constructor arguments rather than
		// payload values. It starts with an empty step list.
		Config.instance.ConstellationList = new List<Constellation>();
		for(int i = 0; i < gameData.constellations.Length; i++){
			Constellation constellation = new Constellation(
				gameData.constellations[i].constellationId
				, gameData.constellations[i].name
				, gameData.constellations[i].nameKey
				, gameData.constellations[i].requiredHeroLevel
				, 0
				, 0
			);

			Config.instance.ConstellationList.Add(constellation);
		}

		// Steps attach by ConstellationId.
		for(int i = 0; i < gameData.constellationSteps.Length; i++){
			int nConstellationId = gameData.constellationSteps[i].constellationId;
			int nStep = gameData.constellationSteps[i].step;
			Constellation constellation = Config.instance.ConstellationList.Find(a => a.ConstellationId == nConstellationId);
			constellation.ConstellationStepList.Add(new ConstellationStep(nConstellationId, gameData.constellationSteps[i].step, gameData.constellationSteps[i].requiredDia));
		}

		// Cycles need a two-level lookup: the constellation by id, then the step by Step inside
		// it. Both results are used unchecked, so the step rows must come first and must cover
		// every pair used here.
		for(int i = 0; i < gameData.constellationCycles.Length; i++){
			int nConstellationId = gameData.constellationCycles[i].constellationId;
			int nStep = gameData.constellationCycles[i].step;
			int nCycle = gameData.constellationCycles[i].cycle;
			Constellation constellation =Config.instance.ConstellationList.Find(a => a.ConstellationId == nConstellationId);
			ConstellationStep step = constellation.ConstellationStepList.Find(a => a.Step == nStep);
			step.ConstellationCycleList.Add(new ConstellationCycle(nConstellationId, nStep, nCycle));
		}

		// Cycle buffs walk three levels (constellation, step, cycle), so the step and cycle loops
		// above must have run.
		for(int i = 0; i < gameData.constellationCycleBuffs.Length; i++){
			int nConstellationId = gameData.constellationCycleBuffs[i].constellationId;
			int nStep = gameData.constellationCycleBuffs[i].step;
			int nCycle = gameData.constellationCycleBuffs[i].cycle;
			Constellation constellation =Config.instance.ConstellationList.Find(a => a.ConstellationId == nConstellationId);
			ConstellationStep step = constellation.ConstellationStepList.Find(a => a.Step == nStep);
			ConstellationCycle cycle = step.ConstellationCycleList.Find(a => a.Cycle == nCycle);
			ConstellationCycleBuff buff = new ConstellationCycleBuff(
				nConstellationId,
				nStep,
				nCycle,
				gameData.constellationCycleBuffs[i].attrId, 
				(float)gameData.constellationCycleBuffs[i].value
			);
			cycle.ConstellationCycleBuffList.Add(buff);
		}

		// Step entries attach to the cycle found by the same three-level walk. The flag passed
		// before failPoint is the literal false.
		for(int i = 0; i < gameData.constellationStepEntries.Length; i++){
			int nConstellationId = gameData.constellationStepEntries[i].constellationId;
			int nStep = gameData.constellationStepEntries[i].step;
			int nCycle = gameData.constellationStepEntries[i].cycle;
			Constellation constellation =Config.instance.ConstellationList.Find(a => a.ConstellationId == nConstellationId);
			ConstellationStep step = constellation.ConstellationStepList.Find(a => a.Step == nStep);
			ConstellationCycle cycle = step.ConstellationCycleList.Find(a => a.Cycle == nCycle);
			cycle.ConstellationStepEntryList.Add(new ConstellationStepEntry(
					nConstellationId,
					nStep,
					nCycle,
					gameData.constellationStepEntries[i].entryId,
					gameData.constellationStepEntries[i].starEssense,
					gameData.constellationStepEntries[i].requiredGold,
					gameData.constellationStepEntries[i].successRate,
					false,
					gameData.constellationStepEntries[i].failPoint
			));
		}

		// Entry buffs walk four levels to reach the entry. The cycle is used only to locate the
		// entry and is not passed to the buff.
		for(int i = 0; i < gameData.constellationStepEntryBuffs.Length; i++){
			int nConstellationId = gameData.constellationStepEntryBuffs[i].constellationId;
			int nStep = gameData.constellationStepEntryBuffs[i].step;
			int nCycle = gameData.constellationStepEntryBuffs[i].cycle;
			int nEntryId = gameData.constellationStepEntryBuffs[i].entryId;
			Constellation constellation =Config.instance.ConstellationList.Find(a => a.ConstellationId == nConstellationId);
			ConstellationStep step = constellation.ConstellationStepList.Find(a => a.Step == nStep);
			ConstellationCycle cycle = step.ConstellationCycleList.Find(a => a.Cycle == nCycle);
			ConstellationStepEntry stepEntry = cycle.ConstellationStepEntryList.Find(a => a.EntryId == nEntryId);
			stepEntry.ConstellationStepEntryBuffList.Add(new ConstellationStepEntryBuff(
				nConstellationId,
				nStep,
				nEntryId,
				gameData.constellationStepEntryBuffs[i].attrId, 
				(float)gameData.constellationStepEntryBuffs[i].value
			));
		}

		// Maps a main quest id to a token value.
		Config.instance.MainQuestAdjustTokenList = new List<MainQuestAdjustToken>();
		for(int i = 0; i < gameData.mainQuestAdjustTokens.Length; i++){
			Config.instance.MainQuestAdjustTokenList.Add(new MainQuestAdjustToken(
				gameData.mainQuestAdjustTokens[i].mainQuestId,
				gameData.mainQuestAdjustTokens[i].token
			));
		}

		// Game tips hold text, a localization key and an image name.
		Config.instance.GameTipList = new List<GameTip>();
		for(int i = 0; i < gameData.gameTips.Length; i++){
			Config.instance.GameTipList.Add(new GameTip(
				gameData.gameTips[i].tipNo,
				gameData.gameTips[i].description,
				gameData.gameTips[i].descriptionKey,
				gameData.gameTips[i].imageName
			));
		}

		// Both ban word lists are recreated, so words from an earlier call do not remain.
		Config.instance.NameBanWordList = new List<BanWord>();
		Config.instance.ChatBanWordList = new List<BanWord>();
		for(int i = 0; i < gameData.banWords.Length; i++){
			int nType = gameData.banWords[i].type;
			
			// Type 1 rows go to the name list.
			if(nType == 1){
				Config.instance.NameBanWordList.Add(new BanWord(nType, gameData.banWords[i].word));
			}
			// Type 2 rows go to the chat list. Rows of any other type are dropped.
			if(nType == 2){
				Config.instance.ChatBanWordList.Add(new BanWord(nType, gameData.banWords[i].word));
			}
		}
		// Sorts descending by word length, so "abcd" comes before "abc". A scan in list order
		// meets longer words before shorter ones they contain. Words of equal length may change
		// their relative order.
		Config.instance.NameBanWordList.Sort(delegate(BanWord a, BanWord b){
			if(a.Word.Length < b.Word.Length) return 1;
			else if(a.Word.Length > b.Word.Length) return -1;
			else return 0;
		});

		// The chat list gets the same longest-first order.
		Config.instance.ChatBanWordList.Sort(delegate(BanWord a, BanWord b){
			if(a.Word.Length < b.Word.Length) return 1;
			else if(a.Word.Length > b.Word.Length) return -1;
			else return 0;
		});

		// Gear grades attach to Gear objects by GearId and must come before the skill-degree loop,
		// which searches them.
		for(int i = 0; i < gameData.gearGrades.Length; i++){
			int nGearId = gameData.gearGrades[i].gearId;
			Gear gear =  Config.instance.GearList.Find(a => a.GearId == nGearId);
			gear.GearGradeList.Add(new GearGrade(
				nGearId
				, gameData.gearGrades[i].grade
				, gameData.gearGrades[i].maxSkillDegree
				, gameData.gearGrades[i].maxDurability
			));
		}

		// A two-level lookup: the gear by id, then its grade by Grade. The gear-grade rows must
		// already include the pair.
		for(int i = 0; i < gameData.gearSkillDegreeSteps.Length; i++){
			int nGearId = gameData.gearSkillDegreeSteps[i].gearId;
			int nGrade = gameData.gearSkillDegreeSteps[i].grade;
			Gear gear =  Config.instance.GearList.Find(a => a.GearId == nGearId);
			GearGrade grade = gear.GearGradeList.Find(a => a.Grade == nGrade);
			grade.GearSkillDegreeStepList.Add(new GearSkillDegreeStep(
				nGearId
				, nGrade
				, gameData.gearSkillDegreeSteps[i].step
				, gameData.gearSkillDegreeSteps[i].requiredSkillDegree
				, (float)gameData.gearSkillDegreeSteps[i].offenseFactor
			));
		}

		// Boss rewards attach to continents by id.
		for(int i = 0; i < gameData.continentBossMonsterAvailableRewards.Length; i++){
			int nContinentId = gameData.continentBossMonsterAvailableRewards[i].continentId;
			Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
			continent.ContinentBossMonsterAvailableRewardList.Add(new ContinentBossMonsterAvailableReward(
				nContinentId
				, gameData.continentBossMonsterAvailableRewards[i].rewardNo
				, gameData.continentBossMonsterAvailableRewards[i].itemId
			));
		}

		// Spawn schedules attach to continents the same way, with the spawn time stored as given.
		for(int i = 0; i < gameData.continentBossMonsterSpawnSchedules.Length; i++){
			int nContinentId = gameData.continentBossMonsterSpawnSchedules[i].continentId;
			Continent continent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
			continent.ContinentBossMonsterSpawnScheduleList.Add(new ContinentBossMonsterSpawnSchedule(
				nContinentId
				, gameData.continentBossMonsterSpawnSchedules[i].scheduleId
				, gameData.continentBossMonsterSpawnSchedules[i].spawnTime
			));
		}

		// Mount tiers are created, then sorted, then given their level rows.
		Config.instance.MountTierList = new List<MountTier>();
		for(int i = 0; i < gameData.mountTiers.Length; i++){
			Config.instance.MountTierList.Add(new MountTier(
				gameData.mountTiers[i].tier
				, gameData.mountTiers[i].name
				, gameData.mountTiers[i].nameKey
				, gameData.mountTiers[i].enchantLevelUpRequiredExp
				, gameData.mountTiers[i].enchantMaterialItemId
				, gameData.mountTiers[i].enchantMaterialItemCount
				, gameData.mountTiers[i].enchantExp
				, gameData.mountTiers[i].enchantJackpotExp
				, gameData.mountTiers[i].evolutionTierUpRequiredExp
				, gameData.mountTiers[i].evolutionMaterialItemId
				, gameData.mountTiers[i].evolutionMaterialItemCount
				, gameData.mountTiers[i].evolutionExp
				, gameData.mountTiers[i].freeFlyEnabled
			));
		}
		// Sorts ascending by Tier, so tiers 3, 1, 2 become 1, 2, 3.
		Config.instance.MountTierList.Sort(delegate(MountTier a, MountTier b){
			if(a.Tier > b.Tier) return 1;
			else if(a.Tier < b.Tier) return -1;
			return 0;
		});

		// Levels attach by Tier. The lookup does not depend on the sort above.
		for(int i = 0; i < gameData.mountTierLevels.Length; i++){
			int nTier = gameData.mountTierLevels[i].tier;
			MountTier foundMountTier = Config.instance.MountTierList.Find(a => a.Tier == nTier);
			foundMountTier.MountTierLevelList.Add(new MountTierLevel(
				nTier
				, gameData.mountTierLevels[i].level
				, gameData.mountTierLevels[i].physicalOffense
				, gameData.mountTierLevels[i].magicalOffense
				, gameData.mountTierLevels[i].physicalDefense
				, gameData.mountTierLevels[i].magicalDefense
				, gameData.mountTierLevels[i].accuracy
				, gameData.mountTierLevels[i].dodge
				, gameData.mountTierLevels[i].maxHP
				, gameData.mountTierLevels[i].hpPerHit
				, (float)gameData.mountTierLevels[i].moveSpeed
				, gameData.mountTierLevels[i].fpConsume
			));
		}
		
		// Empties any story dungeon list a continent already has, skipping a null one, so each
		// continent holds only dungeons added by this pass.
		List<Continent> mainContinentList = Config.instance.ContinentList;
		for (int i = 0; i < mainContinentList.Count; i++){
			if (mainContinentList[i].StoryDungeonList != null) mainContinentList[i].StoryDungeonList.Clear();
		}
		// The local list collects the same StoryDungeon objects for the difficulty, reward and
		// obstacle lookups. It is not stored on Config.
		List<StoryDungeon> storyDungeonList = new List<StoryDungeon>();
		for (int i = 0; i < gameData.storyDungeons.Length; i++)
		{
			int nContinentId = gameData.storyDungeons[i].continentId;
			Continent foundContinent = Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId);
			StoryDungeon storyDungeon = new StoryDungeon(
				gameData.storyDungeons[i].storyDungeonId
				, nContinentId
				, gameData.storyDungeons[i].name
				, gameData.storyDungeons[i].nameKey
				, gameData.storyDungeons[i].requiredMainQuestId
				, gameData.storyDungeons[i].sceneName
				, (float)gameData.storyDungeons[i].startXPosition
				, (float)gameData.storyDungeons[i].startYPosition
				, (float)gameData.storyDungeons[i].startZPosition
				, gameData.storyDungeons[i].locationId
				, gameData.storyDungeons[i].rewardPick2UnOwnDia
				, gameData.storyDungeons[i].rewardPick3UnOwnDia
				, gameData.storyDungeons[i].rewardPick4UnOwnDia
				, gameData.storyDungeons[i].rewardPickAllUnOwnDia
			);
			
			// The same object goes to both the continent and the local list, so children attached
			// through the local list also appear under the continent.
			foundContinent.StoryDungeonList.Add(storyDungeon);
			storyDungeonList.Add(storyDungeon);
		}

		// Clear grades pair a play time limit with gold and exp reward rates.
		Config.instance.StoryDungeonClearGradeList = new List<StoryDungeonClearGrade>();
		for (int i = 0; i < gameData.storyDungeonClearGrades.Length; i++){
			Config.instance.StoryDungeonClearGradeList.Add(new StoryDungeonClearGrade(
				gameData.storyDungeonClearGrades[i].storyDungeonClearGradeId
				, gameData.storyDungeonClearGrades[i].playTimeLimit
				, gameData.storyDungeonClearGrades[i].goldRewardRate
				, gameData.storyDungeonClearGrades[i].expRewardRate
			));
		}

		// Difficulties are found through the local list by StoryDungeonId.
		for (int i=0; i<gameData.storyDungeonDifficulties.Length; i++) {
			int nStoryDungeonId = gameData.storyDungeonDifficulties[i].storyDungeonId;
			StoryDungeon storyDungeon = storyDungeonList.Find(a => a.StoryDungeonId == nStoryDungeonId);
			storyDungeon.StoryDungeonDifficultyList.Add(new StoryDungeonDifficulty(
				nStoryDungeonId, 
				gameData.storyDungeonDifficulties[i].difficulty, 
				gameData.storyDungeonDifficulties[i].recommandPower, 
				gameData.storyDungeonDifficulties[i].ownGold, 
				gameData.storyDungeonDifficulties[i].exp,
				gameData.storyDungeonDifficulties[i].monsterId
			));
		}

		// Rewards need the dungeon and then the difficulty inside it. Both must exist, because
		// neither lookup result is checked.
		for (int i=0; i<gameData.storyDungeonAvailableRewards.Length; i++) {
			int nStoryDungeonId = gameData.storyDungeonAvailableRewards[i].storyDungeonId;
			int nDifficulty = gameData.storyDungeonAvailableRewards[i].difficulty;
			StoryDungeon storyDungeon = storyDungeonList.Find(a => a.StoryDungeonId == nStoryDungeonId);
			StoryDungeonDifficulty difficulty = storyDungeon.StoryDungeonDifficultyList.Find(a => a.Difficulty == nDifficulty);
			difficulty.StoryDungeonAvailableRewardList.Add(new StoryDungeonAvailableReward(
				nStoryDungeonId,
				nDifficulty,
				gameData.storyDungeonAvailableRewards[i].rewardNo,
				gameData.storyDungeonAvailableRewards[i].itemId
			));
		}

		// Obstacles attach to the dungeon by id.
		for(int i = 0; i < gameData.storyDungeonObstacles.Length; i++){
			int nStoryDungeonId = gameData.storyDungeonObstacles[i].storyDungeonId;
			StoryDungeon storyDungeon = storyDungeonList.Find(a => a.StoryDungeonId == nStoryDungeonId);
			storyDungeon.StoryDungeonObstacleList.Add(new StoryDungeonObstacle(
				nStoryDungeonId,
				gameData.storyDungeonObstacles[i].obstacleId
			));
		}

		// Exp dungeons are created before their difficulties and rewards.
		Config.instance.ExpDungeonList = new List<ExpDungeon>();
		for(int i = 0; i < gameData.expDungeons.Length; i++){
			Config.instance.ExpDungeonList.Add(new ExpDungeon(
				gameData.expDungeons[i].expDungeonId
				, gameData.expDungeons[i].requiredMainQuestId
				, gameData.expDungeons[i].enterCount
				, gameData.expDungeons[i].waveCount
				, gameData.expDungeons[i].limitTime
				, (float)gameData.expDungeons[i].startXPosition
				, (float)gameData.expDungeons[i].startYPosition
				, (float)gameData.expDungeons[i].startZPosition
				, gameData.expDungeons[i].rewardDuration
				, gameData.expDungeons[i].startDelayTime
				, gameData.expDungeons[i].locationId
				, gameData.expDungeons[i].rewardPick2UnOwnDia
				, gameData.expDungeons[i].rewardPick3UnOwnDia
				, gameData.expDungeons[i].rewardPick4UnOwnDia
				, gameData.expDungeons[i].rewardPickAllUnOwnDia
			));
		}

		// Exp dungeon difficulties are keyed by tradition, not by a difficulty number.
		for(int i = 0; i < gameData.expDungeonDifficulties.Length; i++){
			int nExpDungeonId = gameData.expDungeonDifficulties[i].expDungeonId;
			ExpDungeon expDungeon = Config.instance.ExpDungeonList.Find(a => a.ExpDungeonId == nExpDungeonId);
			expDungeon.ExpDungeonDifficultyList.Add(new ExpDungeonDifficulty(
				nExpDungeonId, 
				gameData.expDungeonDifficulties[i].tradition, 
				gameData.expDungeonDifficulties[i].exp, 
				gameData.expDungeonDifficulties[i].recommandPower
			));
		}

		// Each reward finds its difficulty by Tradition inside the dungeon, so that tradition must
		// have a difficulty row.
		for(int i = 0; i < gameData.expDungeonAvailableRewards.Length; i++){
			int nExpDungeonId = gameData.expDungeonAvailableRewards[i].expDungeonId;
			ExpDungeon expDungeon = Config.instance.ExpDungeonList.Find(a => a.ExpDungeonId == nExpDungeonId);
			int nTradition = gameData.expDungeonAvailableRewards[i].tradition;
			ExpDungeonDifficulty difficulty = expDungeon.ExpDungeonDifficultyList.Find(a => a.Tradition == nTradition);
			difficulty.ExpDungeonAvailableRewardList.Add(new ExpDungeonAvailableReward(
				nExpDungeonId,
				nTradition,
				gameData.expDungeonAvailableRewards[i].rewardNo,
				gameData.expDungeonAvailableRewards[i].itemId
			));
		}

		// Clear grades pair a play time limit with an exp reward rate.
		Config.instance.ExpDungeonClearGradeList = new List<ExpDungeonClearGrade>();
		for(int i = 0; i < gameData.expDungeonClearGrades.Length; i++){
			Config.instance.ExpDungeonClearGradeList.Add(new ExpDungeonClearGrade(
				gameData.expDungeonClearGrades[i].expDungeonClearGradeId
				, gameData.expDungeonClearGrades[i].playTimeLimit
				, gameData.expDungeonClearGrades[i].expRewardRate
			));
		}

		// Gold dungeons store start, spawn and target areas as positions plus radii.
		Config.instance.GoldDungeonList = new List<GoldDungeon>();
		for(int i = 0; i < gameData.goldDungeons.Length; i++){
			Config.instance.GoldDungeonList.Add(new GoldDungeon(
				gameData.goldDungeons[i].goldDungeonId
				, gameData.goldDungeons[i].requiredMainQuestId
				, gameData.goldDungeons[i].enterCount
				, gameData.goldDungeons[i].waveCount
				, gameData.goldDungeons[i].limitTime
				, gameData.goldDungeons[i].spawnInterval
				, (float)gameData.goldDungeons[i].startXPosition
				, (float)gameData.goldDungeons[i].startYPosition
				, (float)gameData.goldDungeons[i].startZPosition
				, gameData.goldDungeons[i].rewardDuration
				, gameData.goldDungeons[i].startDelayTime
				, gameData.goldDungeons[i].locationId
				, gameData.goldDungeons[i].waveInterval
				, (float)gameData.goldDungeons[i].startRadius
				, (float)gameData.goldDungeons[i].spawnXPosition
				, (float)gameData.goldDungeons[i].spawnYPosition
				, (float)gameData.goldDungeons[i].spawnZPosition
				, (float)gameData.goldDungeons[i].spawnRadius
				, (float)gameData.goldDungeons[i].targetXPosition
				, (float)gameData.goldDungeons[i].targetYPosition
				, (float)gameData.goldDungeons[i].targetZPosition
				, (float)gameData.goldDungeons[i].targetRadius
			));
		}

		// Gold dungeon difficulties are also keyed by tradition.
		for(int i = 0; i < gameData.goldDungeonDifficulties.Length; i++){
			int nGoldDungeonId = gameData.goldDungeonDifficulties[i].goldDungeonId;
			GoldDungeon goldDungeon = Config.instance.GoldDungeonList.Find(a => a.GoldDungeonId == nGoldDungeonId);
			goldDungeon.GoldDungeonDifficultyList.Add(new GoldDungeonDifficulty(
				nGoldDungeonId, 
				gameData.goldDungeonDifficulties[i].tradition, 
				gameData.goldDungeonDifficulties[i].recommandPower
			));
		}

		// Rewards find their difficulty by dungeon id and tradition.
		for(int i = 0; i < gameData.goldDungeonAvailableRewards.Length; i++){
			int nGoldDungeonId = gameData.goldDungeonAvailableRewards[i].goldDungeonId;
			GoldDungeon goldDungeon = Config.instance.GoldDungeonList.Find(a => a.GoldDungeonId == nGoldDungeonId);
			int nTradition = gameData.goldDungeonAvailableRewards[i].tradition;
			GoldDungeonDifficulty difficulty = goldDungeon.GoldDungeonDifficultyList.Find(a => a.Tradition == nTradition);
			difficulty.GoldDungeonAvailableRewardList.Add(new GoldDungeonAvailableReward(
				nGoldDungeonId,
				nTradition,
				gameData.goldDungeonAvailableRewards[i].rewardNo,
				gameData.goldDungeonAvailableRewards[i].itemId
			));
		}

		// The ankou tomb has no null check. Its difficulties, rewards and schedules follow.
		WPDAnkouTomb ankouTomb = gameData.ankouTomb;
		Config.instance.AnkouTomb = new AnkouTomb(
			ankouTomb.requiredMainQuestId
			, ankouTomb.enterCount
			, ankouTomb.waveCount
			, ankouTomb.sceneName
			, ankouTomb.startDelayTime
			, ankouTomb.limitTime
			, ankouTomb.rewardDuration
			, ankouTomb.maxMemberCount
			, (float)ankouTomb.startXPosition
			, (float)ankouTomb.startYPosition
			, (float)ankouTomb.startZPosition
			, (float)ankouTomb.startRadius
			, (float)ankouTomb.spawnXPosition
			, (float)ankouTomb.spawnYPosition
			, (float)ankouTomb.spawnZPosition
			, (float)ankouTomb.spawnRadius
			, ankouTomb.bossTargetingInterval
			, ankouTomb.monsterPoint
			, ankouTomb.bossPoint
			, ankouTomb.exp2xUnOwnDia
			, ankouTomb.exp3xUnOwnDia
			, ankouTomb.locationId
			, ankouTomb.teleportConsumeFp
			, ankouTomb.requiredMountTier
		);

		// Difficulties are keyed by tradition plus an isAdvanced flag and stored flat on the tomb.
		for(int i = 0; i < gameData.ankouTombDifficulties.Length; i++){
			Config.instance.AnkouTomb.AnkouTombDifficultyList.Add(new AnkouTombDifficulty(
				gameData.ankouTombDifficulties[i].tradition
				, gameData.ankouTombDifficulties[i].recommendPower
				, gameData.ankouTombDifficulties[i].exp
				, gameData.ankouTombDifficulties[i].ownGold
				, gameData.ankouTombDifficulties[i].isAdvanced
			));
		}
		// Rewards are not nested under difficulties. They carry tradition and isAdvanced
		// themselves.
		for(int i = 0; i < gameData.ankouTombAvailableRewards.Length; i++){
			Config.instance.AnkouTomb.AnkouTombAvailableRewardList.Add(new AnkouTombAvailableReward(
				gameData.ankouTombAvailableRewards[i].tradition
				, gameData.ankouTombAvailableRewards[i].rewardNo
				, gameData.ankouTombAvailableRewards[i].itemId
				, gameData.ankouTombAvailableRewards[i].isAdvanced
			));		
		}
		// Ankou tomb open schedules are appended to the tomb's own schedule list.
		for(int i = 0; i < gameData.ankouTombOpenSchedules.Length; i++){
			Config.instance.AnkouTomb.OpenScheduleList.Add(new OpenSchedule(
				gameData.ankouTombOpenSchedules[i].scheduleId
				, gameData.ankouTombOpenSchedules[i].openTime
			));
		}

		// Boss annihilation has no null check.
		WPDBossAnnihilation bossAnnihilation = gameData.bossAnnihilation;
		Config.instance.BossAnnihilation = new BossAnnihilation(
			bossAnnihilation.requiredMainQuestId
			, bossAnnihilation.sceneName
			, bossAnnihilation.startDelayTime
			, bossAnnihilation.limitTime
			, bossAnnihilation.rewardDuration
			, bossAnnihilation.maxMemberCount
			, (float)bossAnnihilation.startXPosition
			, (float)bossAnnihilation.startYPosition
			, (float)bossAnnihilation.startZPosition
			, (float)bossAnnihilation.startRadius
			, (float)bossAnnihilation.spawnXPosition
			, (float)bossAnnihilation.spawnYPosition
			, (float)bossAnnihilation.spawnZPosition
			, (float)bossAnnihilation.spawnRadius
			, bossAnnihilation.bossTargetingInterval
			, bossAnnihilation.locationId
			, bossAnnihilation.teleportConsumeFp
			, bossAnnihilation.maxPlayCount
			, bossAnnihilation.requiredMountTier
		);

		// Difficulties hold only a tradition and a recommended power.
		for(int i = 0; i < gameData.bossAnnihilationDifficulties.Length; i++){
			Config.instance.BossAnnihilation.BossAnnihilationDifficultyList.Add(new BossAnnihilationDifficulty(
				gameData.bossAnnihilationDifficulties[i].tradition
				, gameData.bossAnnihilationDifficulties[i].recommendPower
			));
		}

		// Rewards carry their tradition directly and are stored flat.
		for(int i = 0; i < gameData.bossAnnihilationAvailableRewards.Length; i++){
			Config.instance.BossAnnihilation.BossAnnihilationAvailableRewardList.Add(new BossAnnihilationAvailableReward(
				gameData.bossAnnihilationAvailableRewards[i].tradition
				, gameData.bossAnnihilationAvailableRewards[i].rewardNo
				, gameData.bossAnnihilationAvailableRewards[i].itemId
			));
		}

		// Boss annihilation open schedules are appended to its own list.
		for(int i = 0; i < gameData.bossAnnihilationOpenSchedules.Length; i++){
			Config.instance.BossAnnihilation.OpenScheduleList.Add(new OpenSchedule(
				gameData.bossAnnihilationOpenSchedules[i].scheduleId
				, gameData.bossAnnihilationOpenSchedules[i].openTime
			));
		}

		// The trade ship has no null check. Six child loops follow.
		WPDTradeShip tradeShip = gameData.tradeShip;
		Config.instance.TradeShip = new TradeShip(
			tradeShip.requiredMainQuestId
			, tradeShip.enterCount
			, tradeShip.sceneName
			, tradeShip.startDelayTime
			, tradeShip.limitTime
			, tradeShip.rewardDuration
			, tradeShip.maxMemberCount
			, (float)tradeShip.startXPosition
			, (float)tradeShip.startYPosition
			, (float)tradeShip.startZPosition
			, (float)tradeShip.startRadius
			, tradeShip.objectPoint
			, tradeShip.exp2xUnOwnDia
			, tradeShip.exp3xUnOwnDia
			, tradeShip.locationId
			, tradeShip.teleportConsumeFp
			, tradeShip.requiredMountTier
			, tradeShip.pkEnabled
		);

		// Difficulties are keyed by tradition and isAdvanced.
		for(int i = 0; i < gameData.tradeShipDifficulties.Length; i++){
			Config.instance.TradeShip.TradeShipDifficultyList.Add(new TradeShipDifficulty(
				gameData.tradeShipDifficulties[i].tradition
				, gameData.tradeShipDifficulties[i].isAdvanced
				, gameData.tradeShipDifficulties[i].recommendPower
				, gameData.tradeShipDifficulties[i].exp
				, gameData.tradeShipDifficulties[i].ownGold
			));
		}

		// Rewards carry tradition and isAdvanced and are stored flat.
		for(int i = 0; i < gameData.tradeShipAvailableRewards.Length; i++){
			Config.instance.TradeShip.TradeShipAvailableRewardList.Add(new TradeShipAvailableReward(
				gameData.tradeShipAvailableRewards[i].tradition
				, gameData.tradeShipAvailableRewards[i].rewardNo
				, gameData.tradeShipAvailableRewards[i].itemId
				, gameData.tradeShipAvailableRewards[i].isAdvanced
			));
		}

		// Obstacles hold an id and a position.
		for(int i = 0; i < gameData.tradeShipObstacles.Length; i++){
			Config.instance.TradeShip.TradeShipObstacleList.Add(new TradeShipObstacle(
				gameData.tradeShipObstacles[i].obstacleId
				, (float)gameData.tradeShipObstacles[i].xPosition
				, (float)gameData.tradeShipObstacles[i].yPosition
				, (float)gameData.tradeShipObstacles[i].zPosition
			));
		}

		// Steps name a step type, a required monster count and an obstacle id, all stored as
		// given.
		for(int i = 0; i < gameData.tradeShipSteps.Length; i++){
			Config.instance.TradeShip.TradeShipStepList.Add(new TradeShipStep(
				gameData.tradeShipSteps[i].stepId
				, gameData.tradeShipSteps[i].stepType
				, gameData.tradeShipSteps[i].requiredMonsterCount
				, gameData.tradeShipSteps[i].obstacleId
			));
		}

		// Trade ship open schedules are appended to its own list.
		for(int i = 0; i < gameData.tradeShipOpenSchedules.Length; i++){
			Config.instance.TradeShip.OpenScheduleList.Add(new OpenSchedule(
				gameData.tradeShipOpenSchedules[i].scheduleId
				, gameData.tradeShipOpenSchedules[i].openTime
			));
		}

		// Objects are tied to a tradition, an advanced flag and a step id. They also carry hit
		// message display settings.
		for(int i = 0; i < gameData.tradeShipObjects.Length; i++){
			Config.instance.TradeShip.TradeShipObjectList.Add(new TradeShipObject(
				gameData.tradeShipObjects[i].tradition
				, gameData.tradeShipObjects[i].isAdvanced
				, gameData.tradeShipObjects[i].objectId
				, gameData.tradeShipObjects[i].monsterId
				, (float)gameData.tradeShipObjects[i].xPosition
				, (float)gameData.tradeShipObjects[i].yPosition
				, (float)gameData.tradeShipObjects[i].zPosition
				, gameData.tradeShipObjects[i].stepId
				, gameData.tradeShipObjects[i].hitMessageDisplayable
				, gameData.tradeShipObjects[i].hitMessageDisplayInterval
			));
		}
		
		// In-app products are created before their per-store prices.
		Config.instance.InAppProductList = new List<InAppProduct>();
		for(int i = 0; i < gameData.inAppProducts.Length; i++){
			Config.instance.InAppProductList.Add(new InAppProduct(
				gameData.inAppProducts[i].inAppProductId
				, gameData.inAppProducts[i].inAppProductKey
				, gameData.inAppProducts[i].price
				, gameData.inAppProducts[i].unOwnDia
				, gameData.inAppProducts[i].isAvailableFirstPurchase
				, gameData.inAppProducts[i].firstPurchaseOwnDia
				, gameData.inAppProducts[i].firstPurchaseDiscountRate
			));
		}

		// Prices attach by InAppProductId, one row per store type, holding a display string.
		for(int i = 0; i < gameData.inAppProductPrices.Length; i++){
			int nInAppProductId = gameData.inAppProductPrices[i].inAppProductId;
			InAppProduct inAppProduct = Config.instance.InAppProductList.Find(a => a.InAppProductId == nInAppProductId);
			inAppProduct.InAppProductPriceList.Add(new InAppProductPrice(
				nInAppProductId
				, gameData.inAppProductPrices[i].storeType
				, gameData.inAppProductPrices[i].priceString
			));
		}

		// The level-up master event is optional. Its entries and rewards are read only inside this
		// branch.
		WPDLevelUpMasterEvent levelUpMasterEvent = gameData.levelUpMasterEvent;
		if(levelUpMasterEvent != null){
			Config.instance.LevelUpMasterEvent =  new LevelUpMasterEvent(
				levelUpMasterEvent.name
				, levelUpMasterEvent.nameKey
				, levelUpMasterEvent.description
				, levelUpMasterEvent.descriptionKey
				, levelUpMasterEvent.startTime
				, levelUpMasterEvent.endTime
				, levelUpMasterEvent.rewardStartTime
				, levelUpMasterEvent.rewardEndTime
			);

			for(int i = 0; i < gameData.levelUpMasterEventEntries.Length; i++){
				Config.instance.LevelUpMasterEvent.LevelUpMasterEventEntryList.Add(new LevelUpMasterEventEntry(
					gameData.levelUpMasterEventEntries[i].entryId
					, gameData.levelUpMasterEventEntries[i].requiredHeroLevel
					, gameData.levelUpMasterEventEntries[i].limitCount
				));
			}

			for(int i = 0; i < gameData.levelUpMasterEventEntryRewards.Length; i++){
				int nEntryId = gameData.levelUpMasterEventEntryRewards[i].entryId;
				LevelUpMasterEventEntry entry = Config.instance.LevelUpMasterEvent.LevelUpMasterEventEntryList.Find(a => a.EntryId == nEntryId);

				// Reward rows for unknown entries are skipped instead of attached.
				if(entry != null){
					entry.LevelUpMasterEventEntryRewardList.Add(new LevelUpMasterEventEntryReward(
						nEntryId
						, gameData.levelUpMasterEventEntryRewards[i].rewardNo
						, gameData.levelUpMasterEventEntryRewards[i].itemId
						, gameData.levelUpMasterEventEntryRewards[i].count
					));
				}
			}
		}

		// The boss slayer event is optional.
		WPDBossSlayerEvent bossSlayerEvent = gameData.bossSlayerEvent;
		if(bossSlayerEvent != null){
			Config.instance.BossSlayerEvent = new BossSlayerEvent(
				bossSlayerEvent.name
				, bossSlayerEvent.nameKey
				, bossSlayerEvent.description
				, bossSlayerEvent.descriptionKey
				, bossSlayerEvent.startTime
				, bossSlayerEvent.endTime
				, bossSlayerEvent.rewardStartTime
				, bossSlayerEvent.rewardEndTime
			);

			for(int i = 0; i < gameData.bossSlayerEventRankings.Length; i++){
				Config.instance.BossSlayerEvent.BossSlayerEventRankingList.Add(new BossSlayerEventRanking(
					gameData.bossSlayerEventRankings[i].ranking
					, gameData.bossSlayerEventRankings[i].minKillCount
				));
			}

			for(int i = 0; i < gameData.bossSlayerEventRankingRewards.Length; i++){
				int nRanking = gameData.bossSlayerEventRankingRewards[i].ranking;
				BossSlayerEventRanking ranking = Config.instance.BossSlayerEvent.BossSlayerEventRankingList.Find(a => a.Ranking == nRanking);

				// Reward rows whose ranking does not exist are skipped.
				if(ranking != null){
					ranking.BossSlayerEventRankingRewardList.Add(new BossSlayerEventRankingReward(
						nRanking
						, gameData.bossSlayerEventRankingRewards[i].rewardNo
						, gameData.bossSlayerEventRankingRewards[i].itemId
						, gameData.bossSlayerEventRankingRewards[i].count
					));
				}
			}
		}

		// The charge master event is optional and follows the same ranking and reward shape.
		WPDChargeMasterEvent chargeMasterEvent = gameData.chargeMasterEvent;
		if(chargeMasterEvent != null){
			Config.instance.ChargeMasterEvent = new ChargeMasterEvent(
				chargeMasterEvent.name
				, chargeMasterEvent.nameKey
				, chargeMasterEvent.description
				, chargeMasterEvent.descriptionKey
				, chargeMasterEvent.startTime
				, chargeMasterEvent.endTime
				, chargeMasterEvent.rewardStartTime
				, chargeMasterEvent.rewardEndTime
			);

			for(int i = 0; i < gameData.chargeMasterEventRankings.Length; i++){
				Config.instance.ChargeMasterEvent.ChargeMasterEventRankingList.Add(new ChargeMasterEventRanking(
					gameData.chargeMasterEventRankings[i].ranking
					, gameData.chargeMasterEventRankings[i].minChargeUnOwnDia
				));
			}

			for(int i = 0; i < gameData.chargeMasterEventRankingRewards.Length; i++){
				int nRanking = gameData.chargeMasterEventRankingRewards[i].ranking;
				ChargeMasterEventRanking ranking = Config.instance.ChargeMasterEvent.ChargeMasterEventRankingList.Find(a => a.Ranking == nRanking);

				// Unmatched ranking rewards are skipped.
				if(ranking != null){
					ranking.ChargeMasterEventRankingRewardList.Add(new ChargeMasterEventRankingReward(
						nRanking
						, gameData.chargeMasterEventRankingRewards[i].rewardNo
						, gameData.chargeMasterEventRankingRewards[i].itemId
						, gameData.chargeMasterEventRankingRewards[i].count
					));
				}
			}
		}

		// The consume master event is optional and has the same shape.
		WPDConsumeMasterEvent consumeMasterEvent = gameData.consumeMasterEvent;
		if(consumeMasterEvent != null){
			Config.instance.ConsumeMasterEvent = new ConsumeMasterEvent(
				consumeMasterEvent.name
				, consumeMasterEvent.nameKey
				, consumeMasterEvent.description
				, consumeMasterEvent.descriptionKey
				, consumeMasterEvent.startTime
				, consumeMasterEvent.endTime
				, consumeMasterEvent.rewardStartTime
				, consumeMasterEvent.rewardEndTime
			);

			for(int i = 0; i < gameData.consumeMasterEventRankings.Length; i++){
				Config.instance.ConsumeMasterEvent.ConsumeMasterEventRankingList.Add(new ConsumeMasterEventRanking(
					gameData.consumeMasterEventRankings[i].ranking
					, gameData.consumeMasterEventRankings[i].minConsumeUnOwnDia
				));
			}

			for(int i = 0; i < gameData.consumeMasterEventRankingRewards.Length; i++){
				int nRanking = gameData.consumeMasterEventRankingRewards[i].ranking;
				ConsumeMasterEventRanking ranking = Config.instance.ConsumeMasterEvent.ConsumeMasterEventRankingList.Find(a => a.Ranking == nRanking);

				// Unmatched ranking rewards are skipped.
				if(ranking != null){
					ranking.ConsumeMasterEventRankingRewardList.Add(new ConsumeMasterEventRankingReward(
						nRanking
						, gameData.consumeMasterEventRankingRewards[i].rewardNo
						, gameData.consumeMasterEventRankingRewards[i].itemId
						, gameData.consumeMasterEventRankingRewards[i].count
					));
				}
			}
		}

		// The super cashback event is optional and has no reward rows. Rankings map to a cashback
		// rate.
		WPDSuperCashbackEvent superCashbackEvent = gameData.superCashbackEvent;
		if(superCashbackEvent != null){
			Config.instance.SuperCashbackEvent = new SuperCashbackEvent(
				superCashbackEvent.name
				, superCashbackEvent.nameKey
				, superCashbackEvent.description
				, superCashbackEvent.descriptionKey
			);

			for(int i = 0; i < gameData.superCashbackEventRankings.Length; i++){
				Config.instance.SuperCashbackEvent.SuperCashbackEventRankingList.Add(new SuperCashbackEventRanking(
					gameData.superCashbackEventRankings[i].ranking
					, (float)gameData.superCashbackEventRankings[i].cashbackRate
				));
			}

			// Entries pair an entry id with an event date as sent.
			for(int i = 0; i < gameData.superCashbackEventEntries.Length ; i++){
				Config.instance.SuperCashbackEvent.SuperCashbackEventEntryList.Add(new SuperCashbackEventEntry(
					gameData.superCashbackEventEntries[i].entryId
					, gameData.superCashbackEventEntries[i].eventDate
				));
			}
		}

		// Continuation charge entries are created before their rewards.
		Config.instance.ContinuationChargeEntryList = new List<ContinuationChargeEntry>();
		for(int i = 0; i < gameData.continuationChargeEntries.Length; i++){
			Config.instance.ContinuationChargeEntryList.Add(new ContinuationChargeEntry(
				gameData.continuationChargeEntries[i].entryId
				, gameData.continuationChargeEntries[i].dayCount
			));
		}

		for(int i = 0; i < gameData.continuationChargeEntryRewards.Length; i++){
			int nEntryId = gameData.continuationChargeEntryRewards[i].entryId;
			ContinuationChargeEntry entry = Config.instance.ContinuationChargeEntryList.Find(a => a.EntryId == nEntryId);

			// Rewards with no matching entry are skipped.
			if(entry != null){
				entry.ContinuationChargeEntryRewardList.Add(new ContinuationChargeEntryReward(
					nEntryId
					, gameData.continuationChargeEntryRewards[i].rewardNo
					, gameData.continuationChargeEntryRewards[i].itemId
					, gameData.continuationChargeEntryRewards[i].count
				));
			}
		}

		// Daily charge entries hold a dia threshold.
		Config.instance.DailyChargeEntryList = new List<DailyChargeEntry>();
		for(int i = 0; i < gameData.dailyChargeEntries.Length; i++){
			Config.instance.DailyChargeEntryList.Add(new DailyChargeEntry(
				gameData.dailyChargeEntries[i].entryId
				, gameData.dailyChargeEntries[i].chargeDia
			));
		}

		for(int i = 0; i < gameData.dailyChargeEntryRewards.Length; i++){
			int nEntryId = gameData.dailyChargeEntryRewards[i].entryId;
			DailyChargeEntry entry = Config.instance.DailyChargeEntryList.Find(a => a.EntryId == nEntryId);

			// Daily charge rewards with unknown entry ids are skipped.
			if(entry != null){
				entry.DailyChargeEntryRewardList.Add(new DailyChargeEntryReward(
					nEntryId
					, gameData.dailyChargeEntryRewards[i].rewardNo
					, gameData.dailyChargeEntryRewards[i].itemId
					, gameData.dailyChargeEntryRewards[i].count
				));
			}
		}

		// Accumulate charge entries have the same entry and reward shape.
		Config.instance.AccumulateChargeEntryList = new List<AccumulateChargeEntry>();
		for(int i = 0; i < gameData.accumulateChargeEntries.Length; i++){
			Config.instance.AccumulateChargeEntryList.Add(new AccumulateChargeEntry(
				gameData.accumulateChargeEntries[i].entryId
				, gameData.accumulateChargeEntries[i].chargeDia
			));
		}

		for(int i = 0; i < gameData.accumulateChargeEntryRewards.Length; i++){
			int nEntryId = gameData.accumulateChargeEntryRewards[i].entryId;
			AccumulateChargeEntry entry = Config.instance.AccumulateChargeEntryList.Find(a => a.EntryId == nEntryId);

			// Accumulate charge rewards with unknown entry ids are skipped.
			if(entry != null){
				entry.AccumulateChargeEntryRewardList.Add(new AccumulateChargeEntryReward(
					nEntryId
					, gameData.accumulateChargeEntryRewards[i].rewardNo
					, gameData.accumulateChargeEntryRewards[i].itemId
					, gameData.accumulateChargeEntryRewards[i].count
				));
			}
		}

		// Accumulate consume entries use consumeDia instead of chargeDia.
		Config.instance.AccumulateConsumeEntryList = new List<AccumulateConsumeEntry>();
		for(int i = 0; i < gameData.accumulateConsumeEntries.Length; i++){
			Config.instance.AccumulateConsumeEntryList.Add(new AccumulateConsumeEntry(
				gameData.accumulateConsumeEntries[i].entryId
				, gameData.accumulateConsumeEntries[i].consumeDia
			));
		}

		for(int i = 0; i < gameData.accumulateConsumeEntryRewards.Length; i++){
			int nEntryId = gameData.accumulateConsumeEntryRewards[i].entryId;
			AccumulateConsumeEntry entry = Config.instance.AccumulateConsumeEntryList.Find(a => a.EntryId == nEntryId);

			// Accumulate consume rewards with unknown entry ids are skipped.
			if(entry != null){
				entry.AccumulateConsumeEntryRewardList.Add(new AccumulateConsumeEntryReward(
					nEntryId
					, gameData.accumulateConsumeEntryRewards[i].rewardNo
					, gameData.accumulateConsumeEntryRewards[i].itemId
					, gameData.accumulateConsumeEntryRewards[i].count
				));
			}
		}

		// Appends to the ActualTraining object assigned near the middle of the method, so this
		// loop must stay below that assignment.
		for(int i = 0; i < gameData.actualTrainingAdditionalEnters.Length; i++){
			Config.instance.ActualTraining.ActualTrainingAdditionalEnterList.Add(new ActualTrainingAdditionalEnter(
				gameData.actualTrainingAdditionalEnters[i].turn
				, gameData.actualTrainingAdditionalEnters[i].unOwnDia
			));
		}

		// Additional story dungeon entries are keyed by difficulty and turn and name an item.
		Config.instance.StoryDungeonAdditionalEnterList = new List<StoryDungeonAdditionalEnter>();
		for(int i = 0; i < gameData.storyDungeonAdditionalEnters.Length; i++){
			Config.instance.StoryDungeonAdditionalEnterList.Add(new StoryDungeonAdditionalEnter(
				gameData.storyDungeonAdditionalEnters[i].difficulty
				, gameData.storyDungeonAdditionalEnters[i].turn
				, gameData.storyDungeonAdditionalEnters[i].itemId
			));
		}

		// Help entries carry show conditions and display limits by hero level and main quest.
		Config.instance.HelpEntryList = new List<HelpEntry>();
		for(int i = 0; i < gameData.helpEntries.Length; i++){
			Config.instance.HelpEntryList.Add(new HelpEntry(
				gameData.helpEntries[i].entryId
				, gameData.helpEntries[i].type
				, gameData.helpEntries[i].requiredHeroLevel
				, gameData.helpEntries[i].requiredMainQuestId
				, gameData.helpEntries[i].imageName
				, gameData.helpEntries[i].title
				, gameData.helpEntries[i].titleKey
				, gameData.helpEntries[i].description
				, gameData.helpEntries[i].descriptionKey
				, gameData.helpEntries[i].displayLimitHeroLevel
				, gameData.helpEntries[i].displayLimitMainQuestId
			));
		}

		// Both thirty-day reward events are recreated on every call, even when their row arrays
		// are empty.
		Config.instance.Day30RewardEvent = new Day30RewardEvent();
		for(int i = 0; i < gameData.day30Rewards.Length; i++){
			Config.instance.Day30RewardEvent.Day30RewardList.Add(new Day30Reward(
				gameData.day30Rewards[i].day
				, gameData.day30Rewards[i].fixedItemId
				, gameData.day30Rewards[i].fixedItemCount
				, gameData.day30Rewards[i].itemId
				, gameData.day30Rewards[i].itemCount
			));
		}

		// Dia rewards per day, holding both unowned and owned amounts.
		Config.instance.Day30DiaRewardEvent = new Day30DiaRewardEvent();
		for(int i = 0; i < gameData.day30DiaRewards.Length; i++){
			Config.instance.Day30DiaRewardEvent.Day30DiaRewardList.Add(new Day30DiaReward(
				gameData.day30DiaRewards[i].day
				, gameData.day30DiaRewards[i].unOwnDia
				, gameData.day30DiaRewards[i].ownDia
			));
		}

		// The first charge event is optional.
		WPDFirstChargeEvent firstChargeEvent = gameData.firstChargeEvent;
		if(firstChargeEvent != null){
			Config.instance.FirstChargeEvent = new FirstChargeEvent(
				firstChargeEvent.startTime
				, firstChargeEvent.endTime
			);

			for(int i = 0; i < gameData.firstChargeEventRewards.Length; i++){
				Config.instance.FirstChargeEvent.FirstChargeEventRewardList.Add(new FirstChargeEventReward(
					gameData.firstChargeEventRewards[i].rewardNo
					, gameData.firstChargeEventRewards[i].type
					, gameData.firstChargeEventRewards[i].itemId
					, gameData.firstChargeEventRewards[i].itemCount
					, gameData.firstChargeEventRewards[i].petId
					, gameData.firstChargeEventRewards[i].petInstanceId
				));
			}
		}

		// Level-up package event 1 is optional.
		WPDLevelUpPackageEvent levelUpPackageEvent = gameData.levelUpPackageEvent;
		if(levelUpPackageEvent != null){
			Config.instance.LevelUpPackageEvent = new LevelUpPackageEvent(
				levelUpPackageEvent.startTime
				, levelUpPackageEvent.endTime
				, levelUpPackageEvent.rewardDay
			);

			for(int i = 0; i < gameData.levelUpPackageEventEntries.Length; i++){
				Config.instance.LevelUpPackageEvent.LevelUpPackageEventEntryList.Add(new LevelUpPackageEventEntry(
					gameData.levelUpPackageEventEntries[i].entryId
					, gameData.levelUpPackageEventEntries[i].requiredHeroLevel
					, gameData.levelUpPackageEventEntries[i].moneyType
					, gameData.levelUpPackageEventEntries[i].amount
				));
			}
		}

		// Event 2 entries add an item id and count to the fields of event 1.
		WPDLevelUpPackageEvent2 levelUpPackageEvent2 = gameData.levelUpPackageEvent2;
		if(levelUpPackageEvent2 != null){
			Config.instance.LevelUpPackageEvent2 = new LevelUpPackageEvent2(
				levelUpPackageEvent2.startTime
				, levelUpPackageEvent2.endTime
				, levelUpPackageEvent2.rewardDay
			);

			for(int i = 0; i < gameData.levelUpPackageEvent2Entries.Length; i++){
				Config.instance.LevelUpPackageEvent2.LevelUpPackageEvent2EntryList.Add(new LevelUpPackageEvent2Entry(
					gameData.levelUpPackageEvent2Entries[i].entryId
					, gameData.levelUpPackageEvent2Entries[i].requiredHeroLevel
					, gameData.levelUpPackageEvent2Entries[i].moneyType
					, gameData.levelUpPackageEvent2Entries[i].amount
					, gameData.levelUpPackageEvent2Entries[i].itemId
					, gameData.levelUpPackageEvent2Entries[i].itemCount
				));
			}
		}

		// Event 3 has the same entry shape as event 1.
		WPDLevelUpPackageEvent3 levelUpPackageEvent3 = gameData.levelUpPackageEvent3;
		if(levelUpPackageEvent3 != null){
			Config.instance.LevelUpPackageEvent3 = new LevelUpPackageEvent3(
				levelUpPackageEvent3.startTime
				, levelUpPackageEvent3.endTime
				, levelUpPackageEvent3.rewardDay
			);

			for(int i = 0; i < gameData.levelUpPackageEvent3Entries.Length; i++){
				Config.instance.LevelUpPackageEvent3.LevelUpPackageEvent3EntryList.Add(new LevelUpPackageEvent3Entry(
					gameData.levelUpPackageEvent3Entries[i].entryId
					, gameData.levelUpPackageEvent3Entries[i].requiredHeroLevel
					, gameData.levelUpPackageEvent3Entries[i].moneyType
					, gameData.levelUpPackageEvent3Entries[i].amount
				));
			}
		}

		// The dungeon king event is optional. Its entries pair a required clear count with an item
		// reward.
		WPDDungeonKingEvent dungeonKingEvent = gameData.dungeonKingEvent;
		if(dungeonKingEvent != null){
			Config.instance.DungeonKingEvent = new DungeonKingEvent(
				dungeonKingEvent.startTime
				, dungeonKingEvent.endTime
			);

			for(int i = 0; i < gameData.dungeonKingEventEntries.Length; i++){
				Config.instance.DungeonKingEvent.DungeonKingEventEntryList.Add(new DungeonKingEventEntry(
					gameData.dungeonKingEventEntries[i].entryId
					, gameData.dungeonKingEventEntries[i].requiredClearCount
					, gameData.dungeonKingEventEntries[i].itemId
					, gameData.dungeonKingEventEntries[i].itemCount
				));
			}
		}

		// Full moon buffs each hold one attribute and value and a color code.
		Config.instance.FullMoonBuffList = new List<FullMoonBuff>();
		for(int i = 0; i < gameData.fullMoonBuffs.Length; i++){
			Config.instance.FullMoonBuffList.Add(new FullMoonBuff(
				gameData.fullMoonBuffs[i].buffId
				, gameData.fullMoonBuffs[i].name
				, gameData.fullMoonBuffs[i].nameKey
				, gameData.fullMoonBuffs[i].description
				, gameData.fullMoonBuffs[i].descriptionKey
				, gameData.fullMoonBuffs[i].colorCode
				, gameData.fullMoonBuffs[i].attrId
				, (float)gameData.fullMoonBuffs[i].value
			));
		}

		// Exchange rounds attach to the continent with the row's id, and must exist before the
		// entry loops below.
		for(int i = 0; i < gameData.essenceExchangeRounds.Length; i++){
			int nContinentId = gameData.essenceExchangeRounds[i].continentId;
			Continent runeCastle = Config.instance.ContinentList.Find(f => f.ContinentId == nContinentId);
			runeCastle.EssenceExchangeRoundList.Add(new EssenceExchangeRound(
				nContinentId
				, gameData.essenceExchangeRounds[i].round
				, gameData.essenceExchangeRounds[i].requiredGold
				, gameData.essenceExchangeRounds[i].exp
			));
		}

		// Entries walk continent then round. Both must exist, because neither lookup result is
		// checked.
		for(int i = 0; i < gameData.essenceExchangeRoundEntries.Length; i++){
			int nContinentId = gameData.essenceExchangeRoundEntries[i].continentId;
			int nRound = gameData.essenceExchangeRoundEntries[i].round;
			Continent runeCastle = Config.instance.ContinentList.Find(f => f.ContinentId == nContinentId);
			EssenceExchangeRound round = runeCastle.EssenceExchangeRoundList.Find(f => f.Round == nRound);
			round.EssenceExchangeRoundEntryList.Add(new EssenceExchangeRoundEntry(
				nContinentId
				, nRound
				, gameData.essenceExchangeRoundEntries[i].monsterCharacterId
				, gameData.essenceExchangeRoundEntries[i].essenceItemId
				, gameData.essenceExchangeRoundEntries[i].essenceCount
				, gameData.essenceExchangeRoundEntries[i].itemId
				, gameData.essenceExchangeRoundEntries[i].count
				, gameData.essenceExchangeRoundEntries[i].owned
				, gameData.essenceExchangeRoundEntries[i].nameKey
			));
		}

		// Reward entries use the same two-level walk.
		for(int i = 0; i < gameData.essenceExchangeRoundRewardEntries.Length; i++){
			int nContinentId = gameData.essenceExchangeRoundRewardEntries[i].continentId;
			int nRound = gameData.essenceExchangeRoundRewardEntries[i].round;
			Continent runeCastle = Config.instance.ContinentList.Find(f => f.ContinentId == nContinentId);
			EssenceExchangeRound round = runeCastle.EssenceExchangeRoundList.Find(f => f.Round == nRound);
			round.EssenceExchangeRoundRewardEntryList.Add(new EssenceExchangeRoundRewardEntry(
				nContinentId
				, nRound
				, gameData.essenceExchangeRoundRewardEntries[i].entryNo
				, gameData.essenceExchangeRoundRewardEntries[i].itemId
				, gameData.essenceExchangeRoundRewardEntries[i].count
				, gameData.essenceExchangeRoundRewardEntries[i].owned
			));
		}

		// Rows whose gear id is not in GearList are skipped.
		for(int i = 0; i < gameData.gearAttrEnchantLevelAttrs.Length; i++){
			int nGearId = gameData.gearAttrEnchantLevelAttrs[i].gearId;
			Gear foundGear = Config.instance.GearList.Find(a => a.GearId == nGearId);
			if(foundGear != null){
				foundGear.GearAttrEnchantLevelAttrList.Add(new GearAttrEnchantLevelAttr(
					nGearId
					, gameData.gearAttrEnchantLevelAttrs[i].attrEnchantLevel
					, gameData.gearAttrEnchantLevelAttrs[i].attrId
					, (float)gameData.gearAttrEnchantLevelAttrs[i].value
				));
			}
		}

		// Recipe cost per attribute enchant level.
		Config.instance.GearAttrEnchantRecipeList = new List<GearAttrEnchantRecipe>();
		for(int i = 0; i < gameData.gearAttrEnchantRecipes.Length; i++){
			Config.instance.GearAttrEnchantRecipeList.Add(new GearAttrEnchantRecipe(
				gameData.gearAttrEnchantRecipes[i].attrEnchantLevel
				, gameData.gearAttrEnchantRecipes[i].gold
				, gameData.gearAttrEnchantRecipes[i].materialItemCount
			));
		}

		// Runes pair an attribute with the material item used for them.
		Config.instance.GearRuneList = new List<GearRune>();
		for(int i = 0; i < gameData.gearRunes.Length; i++){
			Config.instance.GearRuneList.Add(new GearRune(
				gameData.gearRunes[i].runeId
				, gameData.gearRunes[i].attrId
				, gameData.gearRunes[i].materialItemId
			));
		}

		// Maximum rune values per gear, grade and rune.
		Config.instance.GearRuneEnchantSettingList = new List<GearRuneEnchantSetting>();
		for(int i = 0; i < gameData.gearRuneEnchantSettings.Length; i++){
			Config.instance.GearRuneEnchantSettingList.Add(new GearRuneEnchantSetting(
				gameData.gearRuneEnchantSettings[i].gearId
				, gameData.gearRuneEnchantSettings[i].grade
				, gameData.gearRuneEnchantSettings[i].runeId
				, (float)gameData.gearRuneEnchantSettings[i].maxValue
			));
		}

		// Rune enchant costs per tier and grade.
		Config.instance.GearRuneEnchantRecipeList = new List<GearRuneEnchantRecipe>();
		for(int i = 0; i < gameData.gearRuneEnchantRecipes.Length; i++){
			Config.instance.GearRuneEnchantRecipeList.Add(new GearRuneEnchantRecipe(
				gameData.gearRuneEnchantRecipes[i].tier
				, gameData.gearRuneEnchantRecipes[i].grade
				, gameData.gearRuneEnchantRecipes[i].gold
				, gameData.gearRuneEnchantRecipes[i].materialItemCount
			));
		}

		// Maps gear types to the rune ids allowed for them.
		Config.instance.GearTypeRuneList = new List<GearTypeRune>();
		for(int i = 0; i < gameData.gearTypeRunes.Length; i++){
			Config.instance.GearTypeRuneList.Add(new GearTypeRune(
				gameData.gearTypeRunes[i].gearType
				, gameData.gearTypeRunes[i].runeId
			));
		}

		// Pet equip slot extension costs per slot id.
		Config.instance.PetEquippedSlotExtendRecipeList  = new List<PetEquippedSlotExtendRecipe>();
		for(int i = 0; i < gameData.petEquippedSlotExtendRecipes.Length; i++){
			Config.instance.PetEquippedSlotExtendRecipeList.Add(new PetEquippedSlotExtendRecipe(
				gameData.petEquippedSlotExtendRecipes[i].slotId
				, gameData.petEquippedSlotExtendRecipes[i].unOwnDia
			));		
		}

		// Patterns hold a looting range, a duration and a grade.
		Config.instance.PatternList = new List<Pattern>();
		for(int i = 0; i < gameData.patterns.Length; i++){
			Config.instance.PatternList.Add(new Pattern(
				gameData.patterns[i].patternId
				, gameData.patterns[i].name
				, gameData.patterns[i].nameKey
				, gameData.patterns[i].description
				, gameData.patterns[i].descriptionKey
				, (float)gameData.patterns[i].lootingRange
				, gameData.patterns[i].duration
				, gameData.patterns[i].grade
			));
		}

		// Attribute enchant inherit costs mirror the enchant level inherit recipes.
		Config.instance.GearAttrEnchantLevelInheritRecipeList = new List<GearAttrEnchantLevelInheritRecipe>();
		for(int i = 0; i < gameData.gearAttrEnchantLevelInheritRecipes.Length; i++){
			Config.instance.GearAttrEnchantLevelInheritRecipeList.Add(new GearAttrEnchantLevelInheritRecipe(
				gameData.gearAttrEnchantLevelInheritRecipes[i].attrEnchantLevel
				, gameData.gearAttrEnchantLevelInheritRecipes[i].gold
				, gameData.gearAttrEnchantLevelInheritRecipes[i].goldRate
				, gameData.gearAttrEnchantLevelInheritRecipes[i].unOwnDia
			));
		}

		// Sky dungeons are created before their rewards and obstacles.
		Config.instance.SkyDungeonList = new List<SkyDungeon>();
		for(int i = 0; i < gameData.skyDungeons.Length; i++){
			Config.instance.SkyDungeonList.Add(new SkyDungeon(
				gameData.skyDungeons[i].dungeonId
				, gameData.skyDungeons[i].continentId
				, gameData.skyDungeons[i].name
				, gameData.skyDungeons[i].nameKey
				, gameData.skyDungeons[i].requiredMainQuestId
				, gameData.skyDungeons[i].maxMemberCount
				, gameData.skyDungeons[i].sceneName
				, gameData.skyDungeons[i].startDelayTime
				, gameData.skyDungeons[i].limitTime
				, gameData.skyDungeons[i].rewardDuration
				, (float)gameData.skyDungeons[i].startXPosition
				, (float)gameData.skyDungeons[i].startYPosition
				, (float)gameData.skyDungeons[i].startZPosition
				, (float)gameData.skyDungeons[i].startRadius
				, gameData.skyDungeons[i].locationId
				, gameData.skyDungeons[i].requiredConsumeFp
				, gameData.skyDungeons[i].requiredMountTier
				, gameData.skyDungeons[i].rewardPick2UnOwnDia
				, gameData.skyDungeons[i].rewardPick3UnOwnDia
				, gameData.skyDungeons[i].rewardPick4UnOwnDia
				, gameData.skyDungeons[i].rewardPickAllUnOwnDia
			));
		}
		
		// Rewards for an unknown dungeon id are skipped.
		for(int i = 0; i < gameData.skyDungeonAvailableRewards.Length; i++){
			int nDungeonId = gameData.skyDungeonAvailableRewards[i].dungeonId;
			SkyDungeon foundSky = Config.instance.SkyDungeonList.Find(a => a.DungeonId == nDungeonId);

			if(foundSky != null){
				foundSky.SkyDungeonAvailableRewardList.Add(new SkyDungeonAvailableReward(
					nDungeonId
					, gameData.skyDungeonAvailableRewards[i].rewardNo
					, gameData.skyDungeonAvailableRewards[i].itemId
				));
			}
		}

		// Obstacles for an unknown dungeon id are also skipped.
		for(int i = 0; i < gameData.skyDungeonObstacles.Length; i++){
			int nDungeonId = gameData.skyDungeonObstacles[i].dungeonId;
			SkyDungeon foundSky = Config.instance.SkyDungeonList.Find(a => a.DungeonId == nDungeonId);
			if(foundSky != null){
				foundSky.SkyDungeonObstacleList.Add(new SkyDungeonObstacle(
					nDungeonId
					, gameData.skyDungeonObstacles[i].obstacleId
				));
			}
		}

		// Clear grades here use float factors rather than the integer rates of the story dungeon
		// grades.
		Config.instance.SkyDungeonClearGradeList = new List<SkyDungeonClearGrade>();
		for(int i = 0; i < gameData.skyDungeonClearGrades.Length; i++){
			Config.instance.SkyDungeonClearGradeList.Add(new SkyDungeonClearGrade(
				gameData.skyDungeonClearGrades[i].clearGradeId
				, gameData.skyDungeonClearGrades[i].playTimeLimit
				, (float)gameData.skyDungeonClearGrades[i].goldRewardFactor
				, (float)gameData.skyDungeonClearGrades[i].expRewardFactor
			));
		}

		// Costume types are built inside a try block, as items are. A row whose constructor throws
		// KeyNotFoundException is left out, and the loop continues.
		Config.instance.CostumeTypeList = new List<CostumeType>();
		for(int i = 0; i < gameData.costumeTypes.Length; i++){
			try{
				Config.instance.CostumeTypeList.Add(new CostumeType(
					gameData.costumeTypes[i].type
					, gameData.costumeTypes[i].name
					, gameData.costumeTypes[i].nameKey
					, gameData.costumeTypes[i].grade
					, gameData.costumeTypes[i].materialItemId
					, gameData.costumeTypes[i].disassembleItemId
				));	
			} catch(KeyNotFoundException) {
				// Only the nameKey of the skipped row is logged.
				Debug.LogError("gameData.costumeTypes[i].nameKey : " + gameData.costumeTypes[i].nameKey);
			}
			
			
		}

		// Costumes use the same per-row try block, so a failing row is missing from CostumeList.
		Config.instance.CostumeList = new List<Costume>();
		for(int i = 0; i < gameData.costumes.Length; i++){
			try{
				Config.instance.CostumeList.Add(new Costume(
					gameData.costumes[i].costumeId
					, gameData.costumes[i].type
					, gameData.costumes[i].name
					, gameData.costumes[i].nameKey
					, gameData.costumes[i].description
					, gameData.costumes[i].descriptionKey
					, gameData.costumes[i].heroId
				));
			} catch(KeyNotFoundException) {
				// Logs the failing row's nameKey.
				Debug.LogError("gameData.costumes[i].nameKey : " + gameData.costumes[i].nameKey);
			}
		}

		// Levels whose costume is missing, including costumes skipped above, are dropped without a
		// log.
		for(int i = 0; i < gameData.costumeLevels.Length; i++){
			int nCostumeId = gameData.costumeLevels[i].costumeId;
			Costume costume = Config.instance.CostumeList.Find(a => a.CostumeId == nCostumeId);

			if(costume != null){
				costume.CostumeLevelList.Add(new CostumeLevel(
					nCostumeId
					, gameData.costumeLevels[i].level
					, gameData.costumeLevels[i].materialItemCount
					, gameData.costumeLevels[i].disassembleItemCount
				));
			}
			
		}

		// Attributes need both the costume and its level. Either lookup missing drops the row
		// silently.
		for(int i = 0; i < gameData.costumeLevelAttrs.Length; i++){
			int nCostumeId = gameData.costumeLevelAttrs[i].costumeId;
			Costume costume = Config.instance.CostumeList.Find(a => a.CostumeId == nCostumeId);

			if(costume != null){
				int nLevel = gameData.costumeLevelAttrs[i].level;
				CostumeLevel findCostumeLevel = costume.CostumeLevelList.Find(a => a.Level == nLevel);

				if(findCostumeLevel != null){
					findCostumeLevel.CostumeLevelAttrList.Add(new CostumeLevelAttr(
						nCostumeId
						, nLevel
						, gameData.costumeLevelAttrs[i].attrId
						, (float)gameData.costumeLevelAttrs[i].value
					));
				}
			}
		}

		// Low-level death tips carry level bounds, a required menu activation, a display sequence
		// and a repeat count.
		Config.instance.DeadTipLowLevelEntryList = new List<DeadTipLowLevelEntry>();
		for(int i = 0; i < gameData.deadTipLowLevelEntries.Length; i++){
			DeadTipLowLevelEntry entry = new DeadTipLowLevelEntry(
				gameData.deadTipLowLevelEntries[i].entryId
				, gameData.deadTipLowLevelEntries[i].name
				, gameData.deadTipLowLevelEntries[i].nameKey
				, gameData.deadTipLowLevelEntries[i].minLevel
				, gameData.deadTipLowLevelEntries[i].maxLevel
				, gameData.deadTipLowLevelEntries[i].requiredMenuActivationNo
				, gameData.deadTipLowLevelEntries[i].displaySeq
				, gameData.deadTipLowLevelEntries[i].repeatCount
				, gameData.deadTipLowLevelEntries[i].iconName
			);
			Config.instance.DeadTipLowLevelEntryList.Add(entry);
		}

		// High-level death tips hold name pairs for current and recommended content.
		Config.instance.DeadTipHighLevelEntryList = new List<DeadTipHighLevelEntry>();
		for(int i = 0; i < gameData.deadTipHighLevelEntries.Length; i++){
			DeadTipHighLevelEntry entry = new DeadTipHighLevelEntry(
				gameData.deadTipHighLevelEntries[i].entryId
				, gameData.deadTipHighLevelEntries[i].name
				, gameData.deadTipHighLevelEntries[i].nameKey
				, gameData.deadTipHighLevelEntries[i].currentName
				, gameData.deadTipHighLevelEntries[i].currentNameKey
				, gameData.deadTipHighLevelEntries[i].recommendName
				, gameData.deadTipHighLevelEntries[i].recommendNameKey
			);
			Config.instance.DeadTipHighLevelEntryList.Add(entry);
		}

		// Values per hero level and tip entry, stored flat.
		Config.instance.HeroLevelDeadTipHighLevelEntryList = new List<HeroLevelDeadTipHighLevelEntry>();
		for(int i = 0; i < gameData.heroLevelDeadTipHighLevelEntries.Length; i++){
			HeroLevelDeadTipHighLevelEntry entry = new HeroLevelDeadTipHighLevelEntry(
				gameData.heroLevelDeadTipHighLevelEntries[i].level
				, gameData.heroLevelDeadTipHighLevelEntries[i].entryId
				, gameData.heroLevelDeadTipHighLevelEntries[i].value
			);
			Config.instance.HeroLevelDeadTipHighLevelEntryList.Add(entry);
		}

		// Costume pick products per store and category, with a sort number.
		Config.instance.PickAvailableCostumeList = new List<PickAvailableCostume>();
		for(int i = 0; i < gameData.pickCostumeAvailableProducts.Length; i++){
			Config.instance.PickAvailableCostumeList.Add(new PickAvailableCostume(
				gameData.pickCostumeAvailableProducts[i].storeId
				, gameData.pickCostumeAvailableProducts[i].categoryId
				, gameData.pickCostumeAvailableProducts[i].itemId
				, gameData.pickCostumeAvailableProducts[i].sortNo
			));
		}

		// The event list is sorted right after it is filled.
		Config.instance.EventList = new List<Event>();
		for(int i = 0; i < gameData.eventLists.Length; i++){
			Config.instance.EventList.Add(new Event(
				gameData.eventLists[i].eventId
				, gameData.eventLists[i].sortNo
				, gameData.eventLists[i].eventNameKey
			));
		}
		// Sorts ascending by SortNo, so 5, 2, 9 become 2, 5, 9.
		Config.instance.EventList.Sort(delegate(Event a, Event b){
			if(a.SortNo > b.SortNo) return 1;
			else if(a.SortNo < b.SortNo) return -1;
			return 0;
		});

		// Ultimate gear attribute ranges per gear and type, each with a gem id.
		Config.instance.GearUltimateAttrList = new List<GearUltimateAttr>();
		for(int i = 0; i < gameData.gearUltimateAttrs.Length; i++){
			Config.instance.GearUltimateAttrList.Add(new GearUltimateAttr(
				gameData.gearUltimateAttrs[i].gearId
				, gameData.gearUltimateAttrs[i].type
				, gameData.gearUltimateAttrs[i].attrId
				, gameData.gearUltimateAttrs[i].minValue
				, gameData.gearUltimateAttrs[i].maxValue
				, gameData.gearUltimateAttrs[i].gemId
			));
		}

		// Awake levels give a weighting factor for each gear and level.
		Config.instance.UltimateAwakeLevelList = new List<UltimateAwakeLevel>();
		for(int i = 0; i < gameData.ultimateAwakeLevels.Length; i++){
			Config.instance.UltimateAwakeLevelList.Add(new UltimateAwakeLevel(
				gameData.ultimateAwakeLevels[i].gearId
				, gameData.ultimateAwakeLevels[i].awakeLevel
				, gameData.ultimateAwakeLevels[i].weightingFactor
			));
		}

		// Maximum attribute values per gear, type and awake level.
		Config.instance.UltimateAwakeLevelAttrList = new List<UltimateAwakeLevelAttr>();
		for(int i = 0; i < gameData.ultimateAwakeLevelAttrs.Length; i++){
			Config.instance.UltimateAwakeLevelAttrList.Add(new UltimateAwakeLevelAttr(
				gameData.ultimateAwakeLevelAttrs[i].gearId
				, gameData.ultimateAwakeLevelAttrs[i].type
				, gameData.ultimateAwakeLevelAttrs[i].attrId
				, gameData.ultimateAwakeLevelAttrs[i].awakeLevel
				, gameData.ultimateAwakeLevelAttrs[i].attrMaxValue
			));
		}

		// Advance quests name a money type and count, a story dungeon, a difficulty and a target
		// count.
		Config.instance.HeroAdvanceQuestList = new List<HeroAdvanceQuest>();
		for(int i = 0; i < gameData.heroAdvanceQuests.Length; i++){
			Config.instance.HeroAdvanceQuestList.Add(new HeroAdvanceQuest(
				gameData.heroAdvanceQuests[i].advanceQuestId
				, gameData.heroAdvanceQuests[i].nameKey
				, gameData.heroAdvanceQuests[i].targetGuideKey
				, gameData.heroAdvanceQuests[i].moneyType
				, gameData.heroAdvanceQuests[i].moneyCount
				, gameData.heroAdvanceQuests[i].storyDungeonId
				, gameData.heroAdvanceQuests[i].dungeonDifficulty
				, gameData.heroAdvanceQuests[i].targetCount
			));
		}

		// Extraction recipes turn an item into a number of gem pieces.
		Config.instance.UltimateGemExtractRecipeList = new List<UltimateGemExtractRecipe>();
		for(int i = 0; i < gameData.ultimateGemExtractRecipes.Length; i++){
			Config.instance.UltimateGemExtractRecipeList.Add(new UltimateGemExtractRecipe(
				gameData.ultimateGemExtractRecipes[i].itemId
				, gameData.ultimateGemExtractRecipes[i].ultimateGemPieceId
				, gameData.ultimateGemExtractRecipes[i].acquiredCount
			));
		}

		// Creation recipes cost gold plus gem pieces and have a success rate.
		Config.instance.UltimateGemCreateRecipeList = new List<UltimateGemCreateRecipe>();
		for(int i = 0; i < gameData.ultimateGemCreateRecipes.Length; i++){
			Config.instance.UltimateGemCreateRecipeList.Add(new UltimateGemCreateRecipe(
				gameData.ultimateGemCreateRecipes[i].itemId
				, gameData.ultimateGemCreateRecipes[i].requiredGold
				, gameData.ultimateGemCreateRecipes[i].ultimateGemPieceId
				, gameData.ultimateGemCreateRecipes[i].requiredCount
				, gameData.ultimateGemCreateRecipes[i].successRate
			));
		}

		// Gem enchant recipes per awakening level and attribute, with a random value range.
		Config.instance.UltimateGemEnchantRecipeList = new List<UltimateGemEnchantRecipe>();
		for(int i = 0; i < gameData.ultimateGemEnchantRecipes.Length; i++){
			Config.instance.UltimateGemEnchantRecipeList.Add(new UltimateGemEnchantRecipe(
				gameData.ultimateGemEnchantRecipes[i].ultimateAwakeningLevel
				, gameData.ultimateGemEnchantRecipes[i].attrId
				, gameData.ultimateGemEnchantRecipes[i].gold
				, gameData.ultimateGemEnchantRecipes[i].unOwnDia
				, gameData.ultimateGemEnchantRecipes[i].materialItemId
				, gameData.ultimateGemEnchantRecipes[i].materialItemCount
				, gameData.ultimateGemEnchantRecipes[i].randomMinValue
				, gameData.ultimateGemEnchantRecipes[i].randomMaxValue
			));
		}

		// Ultimate enchant costs per awakening level.
		Config.instance.UltimateEnchantRecipeList = new List<UltimateEnchantRecipe>();
		for(int i = 0; i < gameData.ultimateEnchantRecipes.Length; i++){
			Config.instance.UltimateEnchantRecipeList.Add(new UltimateEnchantRecipe(
				gameData.ultimateEnchantRecipes[i].ultimateAwakeningLevel
				, gameData.ultimateEnchantRecipes[i].gold
				, gameData.ultimateEnchantRecipes[i].unOwnDia
				, gameData.ultimateEnchantRecipes[i].materialItemId
				, gameData.ultimateEnchantRecipes[i].materialItemCount
			));
		}

		// Increase rate per awakening level, gear and attribute.
		Config.instance.UltimateEnchantResultList = new List<UltimateEnchantResult>();
		for(int i = 0; i < gameData.ultimateEnchantResults.Length; i++){
			Config.instance.UltimateEnchantResultList.Add(new UltimateEnchantResult(
				gameData.ultimateEnchantResults[i].ultimateAwakeningLevel
				, gameData.ultimateEnchantResults[i].gearId
				, gameData.ultimateEnchantResults[i].attrId
				, gameData.ultimateEnchantResults[i].increaseRate
			));
		}

		// Compose recipes per tier, with a success rate, powder cost and up to three assist items.
		Config.instance.UltimateGearComposeRecipeList = new List<UltimateGearComposeRecipe>();
		for(int i = 0; i < gameData.ultimateGearComposeRecipes.Length; i++){
			Config.instance.UltimateGearComposeRecipeList.Add(new UltimateGearComposeRecipe(
				gameData.ultimateGearComposeRecipes[i].tier
				, gameData.ultimateGearComposeRecipes[i].successRate
				, gameData.ultimateGearComposeRecipes[i].magicPowder
				, gameData.ultimateGearComposeRecipes[i].assist1ItemId
				, gameData.ultimateGearComposeRecipes[i].assist2ItemId
				, gameData.ultimateGearComposeRecipes[i].assist3ItemId
			));
		}

		// Awake recipes are sorted after loading.
		Config.instance.UltimateAwakeRecipeList = new List<UltimateAwakeRecipe>();
		for(int i = 0; i < gameData.ultimateAwakeRecipes.Length; i++){
			Config.instance.UltimateAwakeRecipeList.Add(new UltimateAwakeRecipe(
				gameData.ultimateAwakeRecipes[i].ultimateAwakeningLevel
				, gameData.ultimateAwakeRecipes[i].requiredGold
				, gameData.ultimateAwakeRecipes[i].baseMaterialItemId
				, gameData.ultimateAwakeRecipes[i].baseMaterialItemCount
				, gameData.ultimateAwakeRecipes[i].subMaterial1ItemId
				, gameData.ultimateAwakeRecipes[i].subMaterial1ItemCount
				, gameData.ultimateAwakeRecipes[i].subMaterial2ItemId
				, gameData.ultimateAwakeRecipes[i].subMaterial2ItemCount
				, gameData.ultimateAwakeRecipes[i].subMaterial3ItemId
				, gameData.ultimateAwakeRecipes[i].subMaterial3ItemCount
				, gameData.ultimateAwakeRecipes[i].rateIncrease1ItemId
				, gameData.ultimateAwakeRecipes[i].rateIncrease2ItemId
				, gameData.ultimateAwakeRecipes[i].rateIncreaes3ItemId
				, gameData.ultimateAwakeRecipes[i].successRate
			));
		}
		// Sorts ascending by UltimateAwakeningLevel, so list index follows level order.
		Config.instance.UltimateAwakeRecipeList.Sort(delegate (UltimateAwakeRecipe a , UltimateAwakeRecipe b){
			if(a.UltimateAwakeningLevel > b.UltimateAwakeningLevel) return 1;
			else if(a.UltimateAwakeningLevel < b.UltimateAwakeningLevel) return -1;
			return 0;
		});

		// Costume collections, their entries and their buffs are stored as three flat lists linked
		// by collection id.
		Config.instance.CostumeCollectionList = new List<CostumeCollection>();
		for(int i = 0; i < gameData.costumeCollections.Length; i++){
			Config.instance.CostumeCollectionList.Add(new CostumeCollection(
				gameData.costumeCollections[i].costumeCollectionId
				, gameData.costumeCollections[i].nameKey
				, gameData.costumeCollections[i].grade
				, gameData.costumeCollections[i].activateItemId
				, gameData.costumeCollections[i].activateItemCount
				, gameData.costumeCollections[i].sortNo
			));
		}

		Config.instance.CostumeCollectionEntryList = new List<CostumeCollectionEntry>();
		for(int i = 0; i < gameData.costumeCollectionEntries.Length; i++){
			Config.instance.CostumeCollectionEntryList.Add(new CostumeCollectionEntry(
				gameData.costumeCollectionEntries[i].costumeCollectionId
				, gameData.costumeCollectionEntries[i].costumeSeriesId
			));
		}

		Config.instance.CostumeCollectionBuffList = new List<CostumeCollectionBuff>();
		for(int i = 0; i < gameData.costumeCollectionBuffs.Length; i++){
			Config.instance.CostumeCollectionBuffList.Add(new CostumeCollectionBuff(
				gameData.costumeCollectionBuffs[i].costumeCollectionId
				, gameData.costumeCollectionBuffs[i].attrId
				, gameData.costumeCollectionBuffs[i].value
			));
		}

		// Series rows map a series id to a costume and a display costume.
		Config.instance.CostumeSeriesList = new List<CostumeSeries>();
		for(int i = 0; i < gameData.costumeSeriess.Length; i++){
			Config.instance.CostumeSeriesList.Add(new CostumeSeries(
				gameData.costumeSeriess[i].costumeSeriesId
				, gameData.costumeSeriess[i].costumeId
				, gameData.costumeSeriess[i].displayCostumeId
			));
		}

		// Pet collections use the same three flat lists as costume collections.
		Config.instance.PetCollectionList = new List<PetCollection>();
		for(int i = 0; i < gameData.petCollections.Length; i++){
			Config.instance.PetCollectionList.Add(new PetCollection(
				gameData.petCollections[i].petCollectionId
				, gameData.petCollections[i].requiredItemId
				, gameData.petCollections[i].requiredItemCount
				, gameData.petCollections[i].sortNo
			));
		}

		Config.instance.PetCollectionEntryList = new List<PetCollectionEntry>();
		for(int i = 0; i < gameData.petCollectionEntries.Length; i++){
			Config.instance.PetCollectionEntryList.Add(new PetCollectionEntry(
				gameData.petCollectionEntries[i].petCollectionId
				, gameData.petCollectionEntries[i].petId
				, gameData.petCollectionEntries[i].requiredPetLevel
			));
		}

		Config.instance.PetCollectionBuffList = new List<PetCollectionBuff>();
		for(int i = 0; i < gameData.petCollectionBuffs.Length; i++){
			Config.instance.PetCollectionBuffList.Add(new PetCollectionBuff(
				gameData.petCollectionBuffs[i].petCollectionId
				, gameData.petCollectionBuffs[i].attrId
				, gameData.petCollectionBuffs[i].value
			));
		}

		// Product masters and products are linked by masterId, not nested.
		Config.instance.CostumeProductMasterList = new List<CostumeProductMaster>();
		for(int i = 0; i < gameData.costumeProductMasters.Length; i++){
			Config.instance.CostumeProductMasterList.Add(new CostumeProductMaster(
				gameData.costumeProductMasters[i].masterId
				, gameData.costumeProductMasters[i].imgFileName
			));
		}

		Config.instance.CostumeProductList = new List<CostumeProduct>();
		for(int i = 0; i < gameData.costumeProducts.Length; i++){
			Config.instance.CostumeProductList.Add(new CostumeProduct(
				gameData.costumeProducts[i].masterId
				, gameData.costumeProducts[i].productId
				, gameData.costumeProducts[i].unOwnDiaPrice
				, gameData.costumeProducts[i].itemId
				, gameData.costumeProducts[i].owned
				, gameData.costumeProducts[i].count
			));
		}

		// Achieve trophies are created before their switches, entries and buffs. The buffs
		// themselves stay in a flat list.
		Config.instance.AchieveTrophyList = new List<AchieveTrophy>();
		for(int i = 0; i < gameData.achieveTrophies.Length; i++){
			Config.instance.AchieveTrophyList.Add(new AchieveTrophy(
				gameData.achieveTrophies[i].trophyId
				, gameData.achieveTrophies[i].requiredAchieveId
			));
		}

		Config.instance.AchieveTrophyBuffList = new List<AchieveTrophyBuff>();
		for(int i = 0; i < gameData.achieveTrophyBuffs.Length; i++){
			Config.instance.AchieveTrophyBuffList.Add(new AchieveTrophyBuff(
				gameData.achieveTrophyBuffs[i].trophyId
				, gameData.achieveTrophyBuffs[i].attrId
				, gameData.achieveTrophyBuffs[i].value
			));
		}

		// The lambda reads gameData.achieveTrophySwitchs[i] at each comparison. This works because
		// Find runs at once, while i still holds this pass's value.
		for(int i = 0; i < gameData.achieveTrophySwitchs.Length; i++){
			AchieveTrophy achieveTrophy = Config.instance.AchieveTrophyList.Find(a => a.TrophyId == gameData.achieveTrophySwitchs[i].trophyId);
			achieveTrophy.TrophySwitchList.Add(new AchieveTrophySwitch(
				gameData.achieveTrophySwitchs[i].trophyId
				, gameData.achieveTrophySwitchs[i].switchId
			));
		}

		// Entries walk trophy, then switch. Both must exist, because neither lookup result is
		// checked.
		for(int i = 0; i < gameData.achieveTrophySwitchEntries.Length; i++){
			AchieveTrophy achieveTrophy = Config.instance.AchieveTrophyList.Find(a => a.TrophyId == gameData.achieveTrophySwitchEntries[i].trophyId);
			AchieveTrophySwitch achieveTrophySwitch = achieveTrophy.TrophySwitchList.Find(a => a.SwitchId == gameData.achieveTrophySwitchEntries[i].switchId);
			achieveTrophySwitch.SwitchEntryList.Add(new AchieveTrophySwitchEntry(
				gameData.achieveTrophySwitchEntries[i].trophyId
				, gameData.achieveTrophySwitchEntries[i].switchId
				, gameData.achieveTrophySwitchEntries[i].entryId
				, gameData.achieveTrophySwitchEntries[i].progressPercentage
				, gameData.achieveTrophySwitchEntries[i].requiredAchievePoint
			));
		}

		// Entry buffs walk three levels: trophy, switch, entry.
		for(int i = 0; i < gameData.achieveTrophySwitchEntryBuffs.Length; i++){
			AchieveTrophy achieveTrophy = Config.instance.AchieveTrophyList.Find(a => a.TrophyId == gameData.achieveTrophySwitchEntryBuffs[i].trophyId);
			AchieveTrophySwitch achieveTrophySwitch = achieveTrophy.TrophySwitchList.Find(a => a.SwitchId == gameData.achieveTrophySwitchEntryBuffs[i].switchId);
			AchieveTrophySwitchEntry achieveTrophySwitchEntry = achieveTrophySwitch.SwitchEntryList.Find(a => a.EntryId == gameData.achieveTrophySwitchEntryBuffs[i].entryId);
			achieveTrophySwitchEntry.SwitchEntryBuffList.Add(new AchieveTrophySwitchEntryBuff(
				gameData.achieveTrophySwitchEntryBuffs[i].trophyId
				, gameData.achieveTrophySwitchEntryBuffs[i].switchId
				, gameData.achieveTrophySwitchEntryBuffs[i].entryId
				, gameData.achieveTrophySwitchEntryBuffs[i].attrId
				, gameData.achieveTrophySwitchEntryBuffs[i].value
			));
		}

		// Fame trophies mirror the achieve trophy structure, keyed by a required fame id.
		Config.instance.FameTrophyList = new List<FameTrophy>();
		for(int i = 0; i < gameData.fameTrophies.Length; i++){
			Config.instance.FameTrophyList.Add(new FameTrophy(
				gameData.fameTrophies[i].trophyId
				, gameData.fameTrophies[i].requiredFameId
			));
		}

		Config.instance.FameTrophyBuffList = new List<FameTrophyBuff>();
		for(int i = 0; i < gameData.fameTrophyBuffs.Length; i++){
			Config.instance.FameTrophyBuffList.Add(new FameTrophyBuff(
				gameData.fameTrophyBuffs[i].trophyId
				, gameData.fameTrophyBuffs[i].attrId
				, gameData.fameTrophyBuffs[i].value
			));
		}

		for(int i = 0; i < gameData.fameTrophySwitchs.Length; i++){
			FameTrophy fameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == gameData.fameTrophySwitchs[i].trophyId);
			fameTrophy.TrophySwitchList.Add(new FameTrophySwitch(
				gameData.fameTrophySwitchs[i].trophyId
				, gameData.fameTrophySwitchs[i].switchId
			));
		}

		// Entries store a required item count where achieve entries store achieve points.
		for(int i = 0; i < gameData.fameTrophySwitchEntries.Length; i++){
			FameTrophy fameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == gameData.fameTrophySwitchEntries[i].trophyId);
			FameTrophySwitch fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a => a.SwitchId == gameData.fameTrophySwitchEntries[i].switchId);
			fameTrophySwitch.SwitchEntryList.Add(new FameTrophySwitchEntry(
				gameData.fameTrophySwitchEntries[i].trophyId
				, gameData.fameTrophySwitchEntries[i].switchId
				, gameData.fameTrophySwitchEntries[i].entryId
				, gameData.fameTrophySwitchEntries[i].progressPercentage
				, gameData.fameTrophySwitchEntries[i].requiredItemCount
			));
		}

		// Fame trophy entry buffs use the same three-level walk as achieve trophy entry buffs.
		for(int i = 0; i < gameData.fameTrophySwitchEntryBuffs.Length; i++){
			FameTrophy fameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == gameData.fameTrophySwitchEntryBuffs[i].trophyId);
			FameTrophySwitch fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a => a.SwitchId == gameData.fameTrophySwitchEntryBuffs[i].switchId);
			FameTrophySwitchEntry fameTrophySwitchEntry = fameTrophySwitch.SwitchEntryList.Find(a => a.EntryId == gameData.fameTrophySwitchEntryBuffs[i].entryId);
			fameTrophySwitchEntry.SwitchEntryBuffList.Add(new FameTrophySwitchEntryBuff(
				gameData.fameTrophySwitchEntryBuffs[i].trophyId
				, gameData.fameTrophySwitchEntryBuffs[i].switchId
				, gameData.fameTrophySwitchEntryBuffs[i].entryId
				, gameData.fameTrophySwitchEntryBuffs[i].attrId
				, gameData.fameTrophySwitchEntryBuffs[i].value
			));
		}

		// Mount breaths are created before tiers, levels and level attributes, and each of those
		// is found by walking down from here.
		Config.instance.MountBreathList = new List<MountBreath>();
		for(int i = 0; i < gameData.mountBreaths.Length; i++){
			Config.instance.MountBreathList.Add(new MountBreath(
				gameData.mountBreaths[i].breathId
				, gameData.mountBreaths[i].nameKey
				, gameData.mountBreaths[i].requiredMountTier
			));
		}

		// Tiers attach by BreathId.
		for(int i = 0; i < gameData.mountBreathTiers.Length; i++){
			MountBreath mountBreath = Config.instance.MountBreathList.Find(id => id.BreathId == gameData.mountBreathTiers[i].breathId);
			mountBreath.MountBreathTierList.Add(new MountBreathTier(
				gameData.mountBreathTiers[i].breathId
				, gameData.mountBreathTiers[i].tier
				, gameData.mountBreathTiers[i].enchantItemId
				, gameData.mountBreathTiers[i].enchantItemCount
				, gameData.mountBreathTiers[i].evolutionItemId
				, gameData.mountBreathTiers[i].evolutionItemCount
			));	
		}

		// Levels walk breath, then tier.
		for(int i = 0; i < gameData.mountBreathTierLevels.Length; i++){
			MountBreath mountBreath = Config.instance.MountBreathList.Find(id => id.BreathId == gameData.mountBreathTierLevels[i].breathId);
			MountBreathTier tier =mountBreath.MountBreathTierList.Find(id => id.Tier == gameData.mountBreathTierLevels[i].tier);	
			tier.MountBreathTierLevelList.Add(new MountBreathTierLevel(
				gameData.mountBreathTierLevels[i].breathId
				, gameData.mountBreathTierLevels[i].tier
				, gameData.mountBreathTierLevels[i].level
			));
		}

		// Attributes walk breath, tier and level, and the (int) cast drops any fraction of the
		// value.
		for(int i = 0; i < gameData.mountBreathTierLevelAttr.Length; i++){
			MountBreath mountBreath = Config.instance.MountBreathList.Find(id => id.BreathId == gameData.mountBreathTierLevelAttr[i].breathId);
			MountBreathTier tier =mountBreath.MountBreathTierList.Find(id => id.Tier == gameData.mountBreathTierLevelAttr[i].tier);	
			MountBreathTierLevel level = tier.MountBreathTierLevelList.Find(id => id.Level == gameData.mountBreathTierLevelAttr[i].level);
			level.MountBreathTierLevelAttrList.Add(new MountBreathTierLevelAttr(
				gameData.mountBreathTierLevelAttr[i].breathId
				, gameData.mountBreathTierLevelAttr[i].tier
				, gameData.mountBreathTierLevelAttr[i].level
				, gameData.mountBreathTierLevelAttr[i].attrId
				, (int)gameData.mountBreathTierLevelAttr[i].value
			));
		}

		// Enchant sets are created before their buffs.
		Config.instance.MountBreathEnchantSetList = new List<MountBreathEnchantSet>();
		for(int i = 0; i < gameData.mountBreathEnchantSets.Length; i++){
			Config.instance.MountBreathEnchantSetList.Add(new MountBreathEnchantSet(
				gameData.mountBreathEnchantSets[i].mountBreathEnchantSetId
				, gameData.mountBreathEnchantSets[i].tier
				, gameData.mountBreathEnchantSets[i].breathCount
			));
		}

		// Buffs attach by set id, with the value narrowed to int.
		for(int i = 0; i < gameData.mountBreathEnchantSetBuffs.Length; i++){
			MountBreathEnchantSet set = Config.instance.MountBreathEnchantSetList.Find(id => id.MountBreathEnchantSetId == gameData.mountBreathEnchantSetBuffs[i].mountBreathEnchantSetId);
			set.MountBreathEnchantSetBuffList.Add(new MountBreathEnchantSetBuff(
				gameData.mountBreathEnchantSetBuffs[i].mountBreathEnchantSetId
				, gameData.mountBreathEnchantSetBuffs[i].attrId
				, (int)gameData.mountBreathEnchantSetBuffs[i].value
			));
		}

		// Additional enchants are created before their entries and attributes.
		Config.instance.MountAdditionalEnchantList = new List<MountAdditionalEnchant>();
		for(int i = 0; i < gameData.mountAddtionalEnchats.Length; i++){
			Config.instance.MountAdditionalEnchantList.Add(new MountAdditionalEnchant(
				gameData.mountAddtionalEnchats[i].enchantId
				, gameData.mountAddtionalEnchats[i].nameKey
				, gameData.mountAddtionalEnchats[i].requiredMountTier
			));
		}

		// Entries attach by EnchantId.
		for(int i = 0; i < gameData.mountAddtionalEnchantEntries.Length; i++){
			MountAdditionalEnchant enchant = Config.instance.MountAdditionalEnchantList.Find(id => id.EnchantId == gameData.mountAddtionalEnchantEntries[i].enchantId);
			enchant.MountAdditionalEnchantEntryList.Add(new MountAdditionalEnchantEntry(
				gameData.mountAddtionalEnchantEntries[i].enchantId
				, gameData.mountAddtionalEnchantEntries[i].entryId
				, gameData.mountAddtionalEnchantEntries[i].requiredGold
				, gameData.mountAddtionalEnchantEntries[i].enchantItemId
				, gameData.mountAddtionalEnchantEntries[i].enchantItemCount
			));
		}

		// Attributes walk enchant, then entry, and the value is narrowed to int.
		for(int i = 0; i < gameData.mountAdditionalEnchantEntryAttrs.Length; i++){
			MountAdditionalEnchant enchant = Config.instance.MountAdditionalEnchantList.Find(id => id.EnchantId == gameData.mountAdditionalEnchantEntryAttrs[i].enchantId);
			MountAdditionalEnchantEntry entry = enchant.MountAdditionalEnchantEntryList.Find(id => id.EntryId == gameData.mountAdditionalEnchantEntryAttrs[i].entryId);
			entry.MountAdditionalEnchantEntryAttrList.Add(new MountAdditionalEnchantEntryAttr(
				gameData.mountAdditionalEnchantEntryAttrs[i].enchantId
				, gameData.mountAdditionalEnchantEntryAttrs[i].entryId
				, gameData.mountAdditionalEnchantEntryAttrs[i].attrId
				, (int)gameData.mountAdditionalEnchantEntryAttrs[i].value
			));
		}

		// New-server rewards are keyed by VIP level and day.
		Config.instance.NewServerEventRewardEntryList = new List<NewServerEventRewardEntry>();
		for(int i = 0; i < gameData.newServerEventRewardEntries.Length; i++) {
			Config.instance.NewServerEventRewardEntryList.Add(new NewServerEventRewardEntry(
				gameData.newServerEventRewardEntries[i].vipLevel
				, gameData.newServerEventRewardEntries[i].day
				, gameData.newServerEventRewardEntries[i].type
				, gameData.newServerEventRewardEntries[i].itemId
				, gameData.newServerEventRewardEntries[i].itemCount
				, gameData.newServerEventRewardEntries[i].ownDia
			));
		}

		// Unlike the other blocks, this one filters by time: a sharing event is kept only if the
		// device's local clock, DateTime.Now, lies inside its window.
		Config.instance.SharingEventList = new List<SharingEvent>();
		for(int i = 0; i < gameData.sharingEvents.Length; i++) {
			// Both ends are inclusive. A start of 10:00 and an end of 12:00 keep the event at
			// exactly 10:00 and at exactly 12:00.
			if(DateTime.Now.CompareTo(gameData.sharingEvents[i].startTime) >= 0 && DateTime.Now.CompareTo(gameData.sharingEvents[i].endTime) <= 0){
				Config.instance.SharingEventList.Add(new SharingEvent(
					gameData.sharingEvents[i].eventId
					, gameData.sharingEvents[i].contentType
					, gameData.sharingEvents[i].content
					, gameData.sharingEvents[i].rewardLimitCount
					, gameData.sharingEvents[i].targetLevel
					, gameData.sharingEvents[i].startTime
					, gameData.sharingEvents[i].endTime
					, gameData.sharingEvents[i].imageName
				));
				// Stops after the first match, so SharingEventList holds at most one event, the
				// earliest-listed one that is active now.
				break;
			}
			
		}
	}
}
